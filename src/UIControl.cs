using UnityEngine;

/// <summary>
/// Handles UI touches, pause and resume, and the final score card, including best score and level
/// star saving.
/// </summary>
public class UIControl : MonoBehaviour {
	//--- components
	public GameObject finalScoreCard;
	public GameObject pauseBoard;
	//--- Level mode total rank//
	public GameObject leveScoreCard;
	//----
	public TextMesh currentScoreTextMesh;
	public TextMesh bestScoreTextMesh;
	//--- Level ranking stuffes,
	public TextMesh LevelRankStatus;
	//---//
	public GameObject fullBlackTransBackGround;
	public Camera uiCam;
	private GameObject inGameScore;
	//--- displaying stars as a level ranking//
	public starDisplayController displaystars;
	//--- Next Button (to avoid Moving to next level if level lost)
	public GameObject nextButton;

	//--- gets score //
	private int bestScore;

	void Start () {
		inGameScore = GameObject.FindGameObjectWithTag ("inGameScore");
	}

	void Update () {
		//--- touches //
		if(Input.GetKeyUp(KeyCode.Mouse0)){
			Ray ray=uiCam.ScreenPointToRay(Input.mousePosition);
			RaycastHit hit;
			if(Physics.Raycast(ray,out hit,300f)){	
				// Buttons are told apart by collider name only, so names must match the switch
				// cases exactly.
				buttonUp(hit.collider.name);
			}
		}
		//--- Escape button // only if game not ended
		if (Input.GetKeyUp (KeyCode.Escape)&&GameController.GameEnded==false ) {
			//--- if false then show and assigne true,if true then hide and assigne false//
			if (GameController.GamePaused == false) {
				GameController.GamePaused = true;
				showPauseBoard ();
			} else {
				GameController.GamePaused = false;
				hidePauseBoard ();
			}
		}

	}
	public void buttonUp (string buttonName) {
		Debug.Log("Clicked On "+buttonName);
		switch(buttonName){
            case "Pause":
                    GameController.GamePaused=true;
	    			showPauseBoard();
                    break;
            case "Resume":
                    GameController.GamePaused=false;
	    			hidePauseBoard();
                    break;
            case "Again":
            case "Restart":
				Application.LoadLevel(Application.loadedLevelName);
				break;
            case "Home":
                    Application.LoadLevel("mainMenu");
                    break;
            case "Next":
                    // "Next" loads the following build index, so levels must sit in build order.
                    Application.LoadLevel(Application.loadedLevel + 1);
                    break;
		}
	}
	
	public void hidePauseBoard () {
		//--- resume the timeScal..btw game engine should enabled fps timescale fixer code for that//
		Time.timeScale = 1;

		//--- show ingame score // if gameScorecard is gone then dont
		if (inGameScore != null) {
			inGameScore.SendMessage("showIngameScore",SendMessageOptions.DontRequireReceiver);
		}
		//--- disabling depth of field//
		Camera.main.SendMessage("disableDOF",SendMessageOptions.DontRequireReceiver);
		iTween.MoveTo(pauseBoard, iTween.Hash("position",new Vector3(4,0,0), "ignoretimescale",true, "time",1.2f, "easetype",iTween.EaseType.easeInOutBack, "delay",0));
	}

	public void showPauseBoard () {
		//--- suspendthe timeScal browser dont count./because we are going to play sound here// issue : browser dont have audioClip.play//
		Time.timeScale = 0;

		//--- hide ingame score //
		if (inGameScore != null) {
			inGameScore.SendMessage("hideScoreCard",SendMessageOptions.DontRequireReceiver);
		}
		//--- Assiginee depth of fielddependency//
		Camera.main.SendMessage("canBeEnabled",SendMessageOptions.DontRequireReceiver);
		iTween.MoveTo(pauseBoard, iTween.Hash("position",Vector3.zero, "ignoretimescale",true, "time",1.2f, "easetype",iTween.EaseType.easeInOutBack, "delay",0f));
	}

    public void ShowFinalScoreCard()
    {
        //--- hide ingame score //
        if (inGameScore != null)
        {
            inGameScore.SendMessage("hideScoreCard", SendMessageOptions.DontRequireReceiver);
        }
        //--- Assiginee depth of fielddependency//
        Camera.main.SendMessage("canBeEnabled", SendMessageOptions.DontRequireReceiver);

        //################//
        if (GameController.selectedMode == GameController.GameModes.casualMode)
        {
            // The best score is saved only in casual mode, and only when beaten.
            bestScore = PlayerPrefs.GetInt("BestScore", 0);
            if (bestScore < ScoreDisplayer.pointsGainedCount)
            {
                PlayerPrefs.SetInt("BestScore", ScoreDisplayer.pointsGainedCount);
                bestScore = ScoreDisplayer.pointsGainedCount;
            }
            //--- sending points on text mesh //
            bestScoreTextMesh.text = string.Empty + bestScore;
            currentScoreTextMesh.text = string.Empty + ScoreDisplayer.pointsGainedCount;
            iTween.MoveTo(finalScoreCard, iTween.Hash("position", Vector3.zero, "ignoretimescale", true, "time", 1.2f, "easetype", iTween.EaseType.easeInOutBack, "delay", 0.5f));
        }
        else
        {
            iTween.MoveTo(leveScoreCard, iTween.Hash("position", Vector3.zero, "ignoretimescale", true, "time", 1f, "easetype", iTween.EaseType.easeInOutBack, "delay", 0.9f));
            //--- star display code // also some more stuffes //
            Invoke("levelModeFinalCaliculation", 2f);
        }
        //--- controling Next Button 
        if (GameController.OnScreenCansCount > 0)
        {
            nextButton.SetActive(false);
        }
        Invoke("DisplayADs", 0.55f);
        //################//
	}


	void DisplayADs()
	{
		AdmobAdsSet.Instance.showInterstitial ();

	}

	void levelModeFinalCaliculation () {
		//--- if the player reachs a cans count to zero in leas ball used count then he gets good score 
		//--- limiting ball used count to 4
		int ballUsed=Mathf.Clamp(BallControl.ballUsedCount,1,4);
		Debug.Log("ball used count per game is "+ballUsed);

		if(GameController.OnScreenCansCount > 0)
		{    //--- cans left on screen.. so fails//
			displaystars.ShowStars(0);
			LevelRankStatus.text="No Star";
			Invoke("punchLevelRankStatus",0.6f);
			// -1 marks a failed level unless a better result is saved; the menu clamps it to 0, which
			// keeps the level locked.
			saveBestRank(-1);
		}else{

            switch(ballUsed)
			{
			    case 1:
				    displaystars.ShowStars(3);
				    LevelRankStatus.text="Excellent";
				    Invoke("punchLevelRankStatus",1.6f);
				    saveBestRank(3);
				    break;
			    case 2:
				    displaystars.ShowStars(2);
				    LevelRankStatus.text="Good";
				    Invoke("punchLevelRankStatus",1.2f);
				    saveBestRank(2);
				    break;
			    case 3:
			    case 4:
				    displaystars.ShowStars(1);
				    LevelRankStatus.text="Nice";
				    Invoke("punchLevelRankStatus",0.6f);
				    saveBestRank(1);
				    break;
			}
		}
	}

	/// <summary>
	/// Saves the level's rank under the scene name, keeping a better rank saved before.
	/// </summary>
	void saveBestRank (int rank) {
		PlayerPrefs.SetInt(Application.loadedLevelName,Mathf.Max(PlayerPrefs.GetInt(Application.loadedLevelName,rank),rank));
	}

	void punchLevelRankStatus () {
		LevelRankStatus.gameObject.SetActive(true);
		iTween.PunchScale(LevelRankStatus.gameObject,iTween.Hash("amount",new Vector3(0.01f,0.01f,0),"ignoretimescale",true,"time",1f,"easetype",iTween.EaseType.easeInOutBack));
	}
}
