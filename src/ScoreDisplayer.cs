/*
 * Shows the ball and point counters on a card that slides into view. The counters are static and
 * are written by other scripts. GameController resets them in its Start and sends
 * ShowChangedBallCount and ShowChangedPoints whenever a value changes. UIControl sends
 * hideScoreCard and showIngameScore when it pauses and resumes.
 */
using UnityEngine;

public class ScoreDisplayer : MonoBehaviour {
	public TextMesh ballCountTextMesh;
	public TextMesh pointsCountTextMesh;
	public static int ballsLeftCount;
	public static int pointsGainedCount;
	public Vector3 showAtPosition;
	public Vector3 hideAtPosition;

	void OnEnable () {
		// Lifts the card 2 units so that the tween in Start slides it down into showAtPosition.
		transform.Translate(0,2,0);
	}

    public void Start()
    {
		showIngameScore();
	}

	/// <summary>
	/// ignoretimescale lets the slide run while a pause holds timeScale at 0.
	/// </summary>
	public void showIngameScore() {
		Debug.Log("ingame score SHOW is called ");
		//--- Tween to show //
		iTween.MoveTo(gameObject, iTween.Hash("position", showAtPosition, "ignoretimescale", true, "time", 1f, "easetype", iTween.EaseType.easeInOutBack, "delay", 0.5f));
	}

	public void ShowChangedPoints () {
		pointsCountTextMesh.text =string.Empty+ pointsGainedCount;
		iTween.PunchScale(pointsCountTextMesh.gameObject, iTween.Hash("amount", new Vector3(0.1f,0.1f,0.1f), "time", 0.8f, "ignoretimescale", true));
	}

	public void ShowChangedBallCount ()	{
		ballCountTextMesh.text = string.Empty+ ballsLeftCount;
		iTween.PunchScale(ballCountTextMesh.gameObject, iTween.Hash("amount", new Vector3(0.1f,0.1f,0.1f), "time", 0.8f, "ignoretimescale", true));
	}
	//--- Tween Function show and Hide//

	public void hideScoreCard()	{
		Debug.Log("ingame score hide is called ");
		//--- Tween to hide //
		iTween.MoveTo(gameObject, iTween.Hash("position", hideAtPosition, "ignoretimescale", true, "time", 1.2f, "easetype", iTween.EaseType.easeInOutBack, "delay", 0f));
	}
}
