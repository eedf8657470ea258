/*
 * Shakes the object on collision, at most once every 2 s of level time.
 */
using UnityEngine;

public class shakeCamera : MonoBehaviour {
	/// <summary>
	/// This value is static, so all instances share the 2 s gap. Each instance's Start resets it.
	/// </summary>
	private static float lastTime;
	void Start () {
		lastTime=0f;
	}

	public void shakeCam () {
		if (Time.timeSinceLevelLoad - lastTime > 2f) {
			iTween.ShakePosition(gameObject,new Vector3(0.2f,0.1f,0),0.9f);
			lastTime = Time.timeSinceLevelLoad;
		}
	}

	public void OnCollisionEnter(){
		shakeCam ();
	}
}
