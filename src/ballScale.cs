/*
 * Grows a newly spawned ball from a tenth of its size to full size while BallControl stays
 * disabled and gravity is off. It then enables BallControl and starts a named elastic move, which
 * ballMover.moveit stops by that same name when the ball is thrown.
 */
using UnityEngine;

public class ballScale : MonoBehaviour
{
	BallControl ballScript;
	public static  string ballSpringAnim;

	void Start ()
	{
		float rand = Random.Range (0, 360);
		transform.Rotate (rand, rand, rand);

		ballScript = GetComponent<BallControl> ();

		ballScript.enabled = false;
		GetComponent<Rigidbody>().useGravity = false;
		transform.localScale = new Vector3 (0.1f, 0.1f, 0.1f);

		iTween.ScaleTo (gameObject, iTween.Hash ("scale", new Vector3 (1, 1, 1), "time", .8f, "easetype", iTween.EaseType.easeOutBack, "delay", .1f));

		Invoke ("EnableScript", .9f);

	}

	void EnableScript ()
	{
		transform.localScale = new Vector3 (1, 1, 1);
		ballScript.enabled = true;

		// The static name is appended to rather than replaced, so ballUsedCount values 3 then 4
		// give "3" then "34".
		ballSpringAnim += "" + BallControl.ballUsedCount; //to avoid unstopped spring anim
		Debug.Log("pingpong loop is called");
		iTween.MoveTo(gameObject,iTween.Hash("name",ballSpringAnim,"position",new Vector3(-10,1,-10),"looptype",iTween.LoopType.none,"time",2f,
		                                     "easetype",iTween.EaseType.easeOutElastic));
	}

}
