using UnityEngine;

public class ballMover : MonoBehaviour
{
	private Transform thisTransform;
	public float speed;
	float posX; //to iterate the value of x (changing)
	float posY; //to iterate the value of y (changing)
	float posZ; //to iterate the value of z (changing)
	bool reached; //if the ball reached the targeted position.
	bool canMove;
	public Vector3 targetPosition;
	public Material normalBallMaterial, forceBallMaterial;
	public GameObject Rotar;
public bool isForceBall =false;

	public AudioClip forceSound,ballThrowSound,wallHit;

	float lastPlayedTime = 0f;

	void OnEnable ()
	{
		thisTransform = transform;
		Rotar.SetActive (false);

		if (GameController.ForceBallCount > 0)
		{

			GetComponent<Renderer> ().material = forceBallMaterial;
		 	isForceBall = true;
		}
		else
		{
			GetComponent<Renderer> ().material = normalBallMaterial;
			isForceBall = false;
		}

		GetComponent<AudioSource>().clip = null;
		GetComponent<AudioSource>().loop = false;
	}

	public void moveit ()
	{
	
		GetComponent<Rigidbody>().useGravity = true;
		iTween.StopByName (ballScale.ballSpringAnim);

		posX = thisTransform.position.x;
		posY = thisTransform.position.y;
		posZ = thisTransform.position.z;

		// Float % keeps only the remainder of ballVelocity after dividing by 10, so 23.5 gives 0.9
		// - 3.5 = -2.6, which the clamp then raises to 0.7.
		speed = 0.9f - BallControl.ballVelocity % 10; //speed wil varry with ballVelocity
		// This is the tween time in seconds, so a lower value makes a faster throw.
		speed = Mathf.Clamp (speed, 0.7f, 0.95f); //cliping the value to ease in and out

		GetComponent<AudioSource>().Play ();

		// The force ball count is checked again at throw time, so the look chosen in OnEnable can
		// change. Each throw uses up one force ball.
		if (GameController.ForceBallCount > 0) {
			speed = 1f;
			GetComponent<Renderer> ().material = forceBallMaterial;
			Rotar.SetActive (true);
			GameController.ForceBallCount--;
			GetComponent<AudioSource>().clip = forceSound;
			GetComponent<AudioSource>().loop = true;
			GetComponent<AudioSource>().Play();
		} else {
			GetComponent<AudioSource>().PlayOneShot(ballThrowSound);
		}

		iTween.ValueTo (gameObject, iTween.Hash ("from", posX, "to", targetPosition.x, "time", speed, "onupdate", "xcallback", "easetype", iTween.EaseType.linear, "name", "tweenUpdateX"));
		// Only the Y tween calls completed. All three tweens share the same time, so they finish
		// together and Y can stand in for the whole flight.
		iTween.ValueTo (gameObject, iTween.Hash ("from", posY, "to", targetPosition.y, "time", speed, "onupdate", "ycallback", "easetype", iTween.EaseType.easeOutExpo, "oncomplete", "completed", "name", "tweenUpdateY"));
		iTween.ValueTo (gameObject, iTween.Hash ("from", posZ, "to", targetPosition.z, "time", speed, "onupdate", "zcallback", "easetype", iTween.EaseType.linear, "name", "tweenUpdateZ"));

		canMove = true; //so that the object can move
	}

	/// <summary>
	/// AddForce runs only if no collision cleared canMove during the flight.
	/// </summary>
	void completed ()
	{
		if (canMove)
			GetComponent<Rigidbody>().AddForce (transform.forward * 100);//to add physics bowling effect
		reached = true; //moveit function ended.
		canMove = false;
	}

	void OnCollisionEnter (Collision incoming)
	{
		// When the ball hits something in flight, the tweens stop so physics takes over from the
		// scripted path.
		if (canMove) {

			iTween.StopByName ("tweenUpdateX");
			iTween.StopByName ("tweenUpdateY");
			iTween.StopByName ("tweenUpdateZ"); //tweenning stops!

		}
		canMove = false;

		string colliderName = incoming.collider.name;
		if (colliderName.Contains ("wall") || colliderName.Contains ("iron")) {
			// The wall sound plays at most once per second, so a ball rattling against a wall does
			// not retrigger it every contact.
			if (Time.timeSinceLevelLoad - lastPlayedTime > 1f) {
				GetComponent<AudioSource> ().clip = wallHit;
				GetComponent<AudioSource> ().loop = false;
				GetComponent<AudioSource> ().Play ();
				lastPlayedTime = Time.timeSinceLevelLoad;
			}
		}
	}

	void ycallback (float newValue)
	{
		posY = newValue; // iterating y values(getting updated)
	}

	void xcallback (float newValue)
	{
		posX = newValue; // iterating x values(getting updated)
	}

	void zcallback (float newValue)
	{
		posZ = newValue; // iterating z values(getting updated)
	}

	/// <summary>
	/// This runs in LateUpdate so the tweened position overrides any movement the Rigidbody made in
	/// this frame.
	/// </summary>
	void LateUpdate ()
	{
	
		if (!reached && canMove) {
			thisTransform.position = new Vector3 (posX, posY, posZ); //(updating ball position each frame)
		}
	}
}
