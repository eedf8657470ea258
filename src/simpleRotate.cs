/*
 * Spins the object about y at speed degrees per second. On enable it disables the collider for 0.2
 * s. When the collider comes back on, any scale change made during that time is undone.
 */
using UnityEngine;

public class simpleRotate : MonoBehaviour {
	private Transform thisTrans;
	public float speed;
	private Vector3 originalScle;

	void OnEnable () {
		thisTrans = transform;
		GetComponent<Collider>().enabled = false;
		originalScle = thisTrans.localScale;
		Invoke ("lateScaler",0.2f);
	}

	void lateScaler () {
		GetComponent<Collider>().enabled = true;
		thisTrans.localScale = originalScle;
	}
	
	void Update () {
		thisTrans.Rotate(0,speed* Time.deltaTime,0);
	}
}
