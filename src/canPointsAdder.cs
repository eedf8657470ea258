/*
 * Adds each can to GameController's on-screen count when it starts, and scores it once when it
 * leaves camera view or lands outside a height band. It then destroys the can two seconds later.
 * Cans under a parent whose name contains "platfrom" stay kinematic until something hits them.
 */
using UnityEngine;

public class canPointsAdder : MonoBehaviour {
	private Transform canTransform;
	public AudioClip canFallDown;

	bool pointsAdded = false;

	void Start () 
	{
		if(!gameObject.name.Contains("Platfrom")){
		if (GetComponent<Rigidbody> () != null)
			GetComponent<Rigidbody> ().mass = Random.Range (.3f, .54f);
		}
		canTransform = transform;
		pointsAdded = false;
		GameController.OnScreenCansCount++;

		if (GetComponent<AudioSource> () == null) {
			gameObject.AddComponent<AudioSource>();
		}

		GetComponent<AudioSource>().playOnAwake = false;
		GetComponent<AudioSource>().clip = canFallDown;
		GetComponent<AudioSource> ().Stop ();

		if (transform.parent != null && transform.parent.name.Contains ("platfrom")) {
			GetComponent<Rigidbody>().isKinematic=true;
			GetComponent<Rigidbody>().useGravity = false;
		
		}
	}

	void Updates () {

	}

	void OnBecameInvisible ()
	{
		if (!pointsAdded) {
			addPoints ();
		} 
	}

	void addPoints()
	{
		// Any slowed time scale below 1 jumps to 3 once a can scores.
		if (Time.timeScale < 1)
			Time.timeScale = 3f;
		
		ScoreDisplayer.pointsGainedCount++;
		GameController.OnScreenCansCount--;
		pointsAdded = true;
		Destroy(gameObject,2f);
	}

	void OnCollisionEnter(Collision collidedObj)
	{
		if (pointsAdded) {
			Destroy (gameObject, 2f);
		} else {
		
			// A local height outside 2.5 to 12 counts as fallen, so y = 1.8 scores at once.
			float posY=canTransform.localPosition.y;
			if(posY > 12 || posY < 2.5f){ addPoints(); }
		}
		
		if (transform.parent != null && transform.parent.name.Contains("platfrom")) {
			Debug.Log("moving canFallDown found");
			GetComponent<Rigidbody>().isKinematic=false;
			GetComponent<Rigidbody>().useGravity=true;
			GetComponent<Rigidbody>().AddForce (collidedObj.transform.forward*20);

			// The iTween component is removed so a running tween does not keep moving the can
			// after physics takes over.
			iTween c=gameObject.GetComponent<iTween>();
			if(c)Destroy(c);

		}
		else if(collidedObj.gameObject.tag.Contains("SideObj"))
		{
			// Moves the can 100 units down along its own up axis.
			canTransform.Translate(0,-100,0); 
		}

		else if(collidedObj.transform.name.Contains("floor") && GetComponent<AudioSource> () != null) 
		{
			GetComponent<AudioSource>().Play();
		}
	}

}
