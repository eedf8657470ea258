/*
 * Shows the static message as a banner that slides in, holds and slides out, then switches itself
 * off. GameController sets message before it activates the object. Deactivating and reactivating
 * the object restarts the sequence.
 */
using System.Collections;
using UnityEngine;

public class messageDisplayer : MonoBehaviour {
	public Transform sliderParent;
	public TextMesh messageDisplayerTextMesh;
	public TextMesh messageDisplayerShadowTextMesh;
	public Vector3 tweenStartPosition;
	public Vector3 tweenEndPosition;
	public Vector3 tweenShowPosition;
	public static string message;

	void OnEnable () {
		StartCoroutine("playTweenAnim");
	}

	IEnumerator playTweenAnim () {
		messageDisplayerTextMesh.text=message;
		messageDisplayerShadowTextMesh.text=message;
		sliderParent.localPosition = tweenStartPosition;
		// These waits count scaled time, so the banner holds while timeScale is 0, even though the
		// tweens ignore time scale.
		yield return new WaitForSeconds (0.2f);
		iTween.MoveTo (sliderParent.gameObject, iTween.Hash ("position", tweenShowPosition, "ignoretimescale", true,"time",0.5f,"easetype",iTween.EaseType.easeInBack,"islocal",true));
		yield return new WaitForSeconds (2f);
		iTween.MoveTo (sliderParent.gameObject, iTween.Hash ("position", tweenEndPosition, "ignoretimescale", true,"time",0.2f,"easetype",iTween.EaseType.easeInOutBack,"islocal",true));

		yield return new WaitForSeconds (1f);
		// The full run takes about 0.2 + 2 + 1 = 3.2 s of scaled time.
		gameObject.SetActive (false);
	}
}
