/*
 * Grows the object over 0.8 s, fades it to transparent over 2.7 s and then destroys it. Each step
 * is triggered by the previous tween's oncomplete callback.
 */
using UnityEngine;

public class xtraPopUp : MonoBehaviour {

	void Start () {
		iTween.ScaleTo (gameObject, iTween.Hash ( "scale", new Vector3 (-2.4f, -1.4f, 0.001f), "time", 0.8f, "easetype", iTween.EaseType.easeInOutBack, "oncomplete", "fadeOut"));
	}
	void fadeOut () {
		iTween.FadeTo (gameObject, iTween.Hash ("alpha",0, "time", 2.7f, "easetype", iTween.EaseType.easeInOutBack,"oncomplete","destroy"));
	}
	void destroy () {
		Destroy (gameObject);
	}
}
