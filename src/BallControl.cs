/*
 * Turns a mouse swipe into a throw and handles what the ball hits. Press and release positions
 * give a swipe strength, and a raycast from the cursor gives a target that ballMover moves toward.
 * The first hit after a throw pushes cans and may change the time scale through a coroutine.
 * Specially named cans grant balls or explode. throwCount limits each ball instance to one throw
 * and one replacement, which CreateNewBall spawns at the start position. The static fields are
 * shared by every ball clone.
 */
using UnityEngine;
using System.Collections;
using System;

public class BallControl : MonoBehaviour
{
	public Transform target;
	private bool canUpdate;
	public float speed = 1.0f;
	public Vector3 targetOffset;
	public float smooth = 5f;
	private Transform cameraTransform;
	private Vector3 hitPos;
	private int throwCount;
	public GameObject xtraPopUp;
	public GameObject forcePopUp;
	public static float ballVelocity;
	private Vector2 mouseClickDownPos;
	private Vector2 mouseClickUpPosition;
	public ballMover ballMoveScript;
	/// <summary>
	/// Counts finished balls across all clones and is used in the next ball's name, for example
	/// "Ball - 3".
	/// </summary>
	public static int ballUsedCount=0;
	private Vector3 startPosition;
	public Texture normalCanTexture;
	/// <summary>
	/// Holds the timeSinceLevelLoad value of the last explosive can, so slowTimeAndReset skips its
	/// time effects for one second afterwards.
	/// </summary>
	public static float lastExplosionTime;
	public float slowTimeValue=0.4f;
	public GameObject[] effect;
	public GameObject exPlosionParticle;
	void OnEnable()
	{
		
		removeTween ();
	}
	// Use this for initialization
	void Start ()
	{
		canUpdate = false;
		cameraTransform = Camera.main.transform;
		// The time scale stays at 1.5 until a valid throw resets it to 1.
		Time.timeScale = 1.5f;
		startPosition = transform.position;
		iTween.MoveTo (cameraTransform.gameObject, iTween.Hash("z",-16,"ignoretimescale",true, "time", 0.2f, "easetype", iTween.EaseType.easeInElastic, "delay", 0.9f));
	}
	// Update is called once per frame
	void Update ()
	{
		if (GameController.GamePaused)
			return;
		//Clickdown
		if (Input.GetKeyDown (KeyCode.Mouse0) == true) {
			// Normalizing keeps only the direction from the screen corner. The swipe strength at
			// the release is the distance between two unit vectors: (1,0) to (0,1) gives about
			// 1.41, so values fall between 0 and about 1.41.
			mouseClickDownPos = Input.mousePosition.normalized;
		}
		//clickup mouse
		if (Input.GetKeyUp (KeyCode.Mouse0) == true && throwCount == 0) {
			mouseClickUpPosition = Input.mousePosition.normalized;
			ballVelocity = Vector2.Distance (mouseClickDownPos, mouseClickUpPosition);
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			RaycastHit hit;
			// A throw needs a hit within 100 units and a swipe above 0.2, which is about 11.5
			// degrees between the two directions.
			if (Physics.Raycast (ray, out hit, 100) && ballVelocity > 0.2) {
				Debug.DrawLine (ray.origin, hit.point);
				hitPos = hit.point + targetOffset;
				canUpdate = true;
				Time.timeScale = 1;
				ballMoveScript.targetPosition = hitPos;
				ballMoveScript.moveit ();
			}
		}
	}
	void OnCollisionEnter (Collision c)
	{
		GameObject hitedGameObject = c.collider.gameObject;
		// Only the first collision after a throw pushes anything, because canUpdate is cleared
		// below on every collision.
		if (canUpdate == true && throwCount == 0) {
			lateDestroy ();
			if (hitedGameObject.tag == "Can") {
				if (hitedGameObject.GetComponent<Rigidbody> () == null)
					hitedGameObject.AddComponent<Rigidbody> ();
				// The force scales with the swipe: a strength of 0.5 pushes the can with 2050
				// along the ball's forward axis.
				hitedGameObject.GetComponent<Rigidbody> ().AddForce (transform.forward * ballVelocity * 4100);
				if (ballMoveScript.isForceBall) {
					hitedGameObject.GetComponent<Rigidbody> ().AddExplosionForce (102, c.contacts [0].point, 12, 3.0f);
					hitedGameObject.GetComponent<Rigidbody> ().AddForce (transform.forward * ballVelocity * 4100 * 3);
				}
				StartCoroutine("slowTimeAndReset");
				GameObject effected=Instantiate (effect [UnityEngine.Random.Range (0, effect.Length)], c.contacts [0].point, hitedGameObject.transform.rotation);
				Destroy (effected,0.6f);
				GameController.showBallVelocity=true;
				
			}

			GetComponent<Rigidbody> ().AddForce (transform.forward * ballVelocity * 6100);
			transform.Rotate(0,12,0);
		}
		canUpdate = false;
		// This check runs on every collision, thrown or not. Renaming the can to "can" stops it
		// from triggering again.
		switch (hitedGameObject.name) {
		case "canXtra":
				ScoreDisplayer.ballsLeftCount++;
				messageDisplayer.message="Added <color=red>Xtra</color> Ball";
				GameController.showAddedBall=true;
				hitedGameObject.name="can";
				hitedGameObject.GetComponent<Renderer>().material.mainTexture=normalCanTexture;
				GameObject popText = Instantiate(xtraPopUp,c.contacts[0].point,Quaternion.identity);
				popText.transform.Translate(0,0,-1);
				break;
		case "canExplosive":
				hitedGameObject.GetComponent<Renderer>().enabled=false;
				iTween.ScaleTo(hitedGameObject,new Vector3(4.4f,5f,4.5f),0.9f);
				hitedGameObject.name="can";
			// The can is frozen in place, then after 1.2 seconds tweened down to local y -100.
			hitedGameObject.GetComponent<Rigidbody>().constraints=RigidbodyConstraints.FreezePosition;
				iTween.MoveTo(hitedGameObject,iTween.Hash("position",new Vector3(0f,-100f,0f),"ignoretimescale",true,"time", 0.3f, "easetype", iTween.EaseType.easeInBack,"islocal",true, "delay", 1.2f));
				Instantiate(exPlosionParticle,c.contacts[0].point,Quaternion.identity);
				lastExplosionTime=Time.timeSinceLevelLoad;
				Camera.main.SendMessage("shakeCam",SendMessageOptions.DontRequireReceiver);
				break;
		case "canForce":
				GameController.ForceBallCount++;
				messageDisplayer.message="Added <color=red>Force</color> Ball";
				GameController.showAddedBall=true;
				hitedGameObject.name="can";
				hitedGameObject.GetComponent<Renderer>().material.mainTexture=normalCanTexture;
				GameObject popText1 = Instantiate(forcePopUp,c.contacts[0].point,Quaternion.identity);
				popText1.transform.Translate(0,0,-1);
				break;
		}

	}
	void lateDestroy ()
	{
		ballUsedCount++;
		iTween.MoveTo (cameraTransform.gameObject, iTween.Hash("z",-16, "ignoretimescale",true,"time", 0.2f, "easetype", iTween.EaseType.easeInElastic, "delay", 0.9f));
		// The delay matches the camera tween's 0.9 second delay.
		Invoke ("CreateNewBall", 0.9f);
	}
	void CreateNewBall ()
	{
		// The guard stops the scheduled call and the off-screen path from both spawning a ball.
		if (throwCount == 0) {
			ScoreDisplayer.ballsLeftCount--;
			if (ScoreDisplayer.ballsLeftCount > 0) {
				gameObject.name = "Ball - " + ballUsedCount;
				GameController.SafeInstantiate (gameObject, startPosition, Quaternion.identity);
			} else {
				GameController.GameEnded = true;
				ScoreDisplayer.ballsLeftCount = 0;
			}
			throwCount++;
			removeTween ();
			Destroy (gameObject,1);
		}
	}
	void OnBecameInvisible ()
	{
		// A ball that leaves the view before its scheduled call is replaced at once, and the later
		// call then does nothing.
		if (throwCount == 0) {
			CreateNewBall ();
			throwCount++;
		}
	}
	void removeTween ()
	{
		iTween[] allTween = gameObject.GetComponents<iTween> ();
		foreach (iTween tw in allTween)
			Destroy (tw);
	}
	IEnumerator slowTimeAndReset(){
		// In the other case, a random draw above 0 speeds time to 1.4 unless this is a force ball.
		// Otherwise time slows and the camera zooms in. WaitForSeconds uses scaled time, so at 0.4
		// the pause lasts 1.25 real seconds.
		if(Time.timeSinceLevelLoad-lastExplosionTime>1f){
			if(UnityEngine.Random.Range(-2f,2f)>0f && !ballMoveScript.isForceBall){
				Time.timeScale=1.4f;
				yield return new WaitForSeconds(0.5f);
			}else{
				Time.timeScale=slowTimeValue;
				iTween.MoveTo (cameraTransform.gameObject, iTween.Hash("z",-12,"ignoretimescale",true,"time", 0.6f, "easetype", iTween.EaseType.easeInSine));
				yield return new WaitForSeconds(0.5f);
			}
		}
		Time.timeScale=1;
	}

}
