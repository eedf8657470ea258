/*
 * Moves the object linearly along targets in a loop and hides the targets' renderers. When each
 * tween completes, changeTarget advances the index, wrapping to 0, and calls Start by name.
 */
using UnityEngine;

public class lineMover : MonoBehaviour {
	public Transform[] targets;
	public float speed;
	private int targetIndex;

	void Start () {
		// speed is used as the tween's duration, so a larger value gives slower travel.
		iTween.MoveTo (gameObject, iTween.Hash ( "name", "line" + gameObject.GetHashCode (), "position", targets [targetIndex].position,"time",speed,"oncomplete","changeTarget","easetype",iTween.EaseType.linear));
		//--- disabling target for hiding//
		foreach (Transform target in targets) {
			target.GetComponent<Renderer>().enabled=false;
		}
	}

	void changeTarget () {
		targetIndex++;
		if (targetIndex > targets.Length - 1) {
			targetIndex = 0;
		}
		StartCoroutine ("Start");
	}
}
