/*
 * Hides the rank stars on enable and grows the first i of them back when ShowStars(i) is called.
 * UIControl calls ShowStars(i) at the end of a level.
 */
using UnityEngine;

public class starDisplayController : MonoBehaviour {
	//--- Status
	public GameObject[] starObjs;
	/// <summary>
	/// Indexed in step with starObjs, so it needs at least as many entries.
	/// </summary>
	public Vector3[] originalScale;

	void OnEnable () {
		int index=0;
		foreach (GameObject starObj in starObjs) {
			// A star still at zero from an earlier enable keeps the scale cached before.
			if(starObj.transform.localScale!=Vector3.zero)
				originalScale[index]=starObj.transform.localScale;
			index++;

			//--- really star is scaled down here every time when enabled
			starObj.transform.localScale=Vector3.zero;
		}
	}

	void Start () {
	
	}

	/// <summary>
	/// Zero, or any value at or below it, animates no star. Values above 3 are treated as 3.
	/// </summary>
	public void ShowStars (int i) {
		Debug.Log("display stars with "+i);
		i=Mathf.Clamp(i,0,3);
		switch(i){
			case 1:
				iTween.ScaleTo(starObjs[0],iTween.Hash("scale",originalScale[0],"time",0.5f,"easetype",iTween.EaseType.easeInOutBack,"delay",0));
				//---//
				break;
			case 2:
				iTween.ScaleTo(starObjs[0],iTween.Hash("scale",originalScale[0],"time",0.4f,"easetype",iTween.EaseType.easeInOutBack,"delay",0));
				iTween.ScaleTo(starObjs[1],iTween.Hash("scale",originalScale[1],"time",0.5f,"easetype",iTween.EaseType.easeInOutBack,"delay",0.5f));
				//---//
				break;
			// With three stars the growth is staggered: star 0 grows over 0–0.7 s, star 1 over
			// 0.7–1.2 s and star 2 over 1.5–2.1 s.
			case 3:
				iTween.ScaleTo(starObjs[0],iTween.Hash("scale",originalScale[0],"time",0.7f,"easetype",iTween.EaseType.easeInOutBack,"delay",0));
				iTween.ScaleTo(starObjs[1],iTween.Hash("scale",originalScale[1],"time",0.5f,"easetype",iTween.EaseType.easeInOutBack,"delay",0.7f));
				iTween.ScaleTo(starObjs[2],iTween.Hash("scale",originalScale[2],"time",0.6f,"easetype",iTween.EaseType.easeInOutBack,"delay",1.5f));
				break;
		}
	}
}
