/*
 * Pulses the two mode buttons with looping ping-pong scale tweens. The second button starts 0.8 s
 * after the first, so the two swell out of step.
 */
using UnityEngine;

public class ModeTween : MonoBehaviour {
	public GameObject casualObj;
	public GameObject levelObj;
	void Start () {
		iTween.ScaleTo (casualObj, iTween.Hash ("scale", new Vector3(-2.8f, -2.8f, 0.01f), "time", 0.8f, "easetype", iTween.EaseType.easeInOutBack, "oncomplete", "fadeOut", "looptype", iTween.LoopType.pingPong));
		Invoke ("levelModeTween",0.8f);
	}

	void levelModeTween(){
		iTween.ScaleTo (levelObj, iTween.Hash ("scale", new Vector3(-2.8f, -2.8f, 0.01f), "time", 0.8f, "easetype", iTween.EaseType.easeInOutBack, "oncomplete", "fadeOut", "looptype", iTween.LoopType.pingPong));
	}
}
