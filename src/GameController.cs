using UnityEngine;

/// <summary>
/// Drives a round: picks the mode from the scene name, spawns can groups in casual mode, ends level
/// mode when no cans remain, and relays changed counts to the score card.
/// </summary>
public class GameController : MonoBehaviour {
	//--- Esystem
	public Vector3 gameGravity;
	public GameObject scoreCard;
	public GameObject messageDisplayerObject;
	private int lastPointsCount;
	private int lastBallCount;
	private int canContainerIndex;
	public GameObject[] canContainers;				//--- Cans Containers comes in this list//
	public static bool showBallVelocity;//--- if show means tru is show velocity message //
	private bool lastShowBallVelocity;
	public static bool GamePaused;
	public static bool showAddedBall;
	public static int ForceBallCount;
	private bool lastshowAddedBall;
	public static bool GameEnded;
	private bool lastGamestatus;
	public static int OnScreenCansCount;
	public Material exPlosiveMaterial;
	public Material XtraMaterial;
	public Material forceMaterial;

	public enum GameModes {
		casualMode,
		levelMode,
		none
	}

	public static GameModes selectedMode;
	private GameObject canGroup;

	void Start () {
        Debug.Log("if this scene is not loaded from mainmenu,then assgin mode here ,default is casualMode");
        // Any scene whose name contains "level" runs in level mode, so the mode chosen in the menu
        // is always overwritten here.
        if (Application.loadedLevelName.Contains("level"))
            selectedMode = GameModes.levelMode;
        else
            selectedMode = GameModes.casualMode;

        Debug.Log("selected mode is " + selectedMode);
		//---
		switch (selectedMode) {
		case GameModes.casualMode:
			// Casual mode starts with 10 balls, level mode with 3; the "none" mode leaves the
			// previous count untouched.
			ScoreDisplayer.ballsLeftCount = 10;
			break;
		case GameModes.levelMode:
			ScoreDisplayer.ballsLeftCount = 3;
			break;
		}
		//--- assigning stuffes//
		GamePaused = false;
		GameEnded = false;
		// Physics.gravity is global, so it stays at this value in later scenes until something
		// sets it again.
		Physics.gravity = gameGravity;
		//---//
		if (scoreCard == null) {
			scoreCard = GameObject.Find ("scoreCard");
		}
		//--- resetting stats //
		ScoreDisplayer.pointsGainedCount = 0;
		// These counters are static and outlive a scene load, so they must be reset here or a
		// restart would carry the old round's numbers over.
		OnScreenCansCount = 0;
		BallControl.ballUsedCount = 0;
		//---//
		scoreCard.SendMessage ("ShowChangedBallCount", SendMessageOptions.DontRequireReceiver);
		scoreCard.SendMessage ("ShowChangedPoints", SendMessageOptions.DontRequireReceiver);

		//--- Message displayer stuffes //
		if (messageDisplayerObject != null) {
			messageDisplayerObject.SetActive (false);
		}
		canContainerIndex = 0;
		//---//
		BallControl.lastExplosionTime = Time.timeSinceLevelLoad;
	}

	void Update () {
		switch (selectedMode) {
		case GameModes.casualMode:
			// A new group spawns only after every can is gone and 1.9 seconds have passed since
			// the last explosion, so the last cans can finish falling first.
			if (OnScreenCansCount <= 0 && GameEnded == false && Time.timeSinceLevelLoad - BallControl.lastExplosionTime > 1.9f) {
				//--- loop
				//#.. Randomy generating Powers Cans Logic
				if (canContainerIndex > canContainers.Length - 1) {
					// After the last container the cycle restarts at index 3; with fewer than four
					// containers this index would be out of range.
					canContainerIndex = 3;	//--- when its exceeds it start from index 3//
				}

				//--- dstroying previous one //
				if (canGroup != null) {
					// The old group is destroyed half a second late so it does not vanish at the
					// moment the new one appears.
					Destroy (canGroup, 0.5f);
				}

				//--- spawning new Structure of Cans//
				canGroup = Instantiate (canContainers [canContainerIndex]);

				//--- Sound//
				GetComponent<AudioSource> ().volume = 1f;
				GetComponent<AudioSource> ().Play ();
				// Fades the spawn sound from full volume down to 0.01 over 2.5 seconds.
				iTween.AudioTo (gameObject, 0.01f, 1f, 2.5f);

				//--- Ball reward logic//

				if (canContainerIndex != 0) {
					// Every group except the very first one grants one extra ball.
					ScoreDisplayer.ballsLeftCount++;  //--- no ball reward for first canGrrop// so add here//
					messageDisplayer.message = "Added <color=red>Xtra</color> Ball";
					showAddedBall = true;
				}

				canContainerIndex++;

				Transform[] allTransform = canGroup.GetComponentsInChildren<Transform> ();
				// Random.Range with ints excludes the upper bound, so the last child transform is
				// never chosen.
				int lenTransform = allTransform.Length - 1;
				int randomCanIndex = 1;//--- 0 is parent Object that holds cans//
				
				// Thresholds stack: past 3 used balls an explosive can, past 5 an extra-ball can,
				// past 6 a force can. Later picks can land on the same can and overwrite its
				// material and name.
				if (BallControl.ballUsedCount > 3) {
					randomCanIndex = Random.Range (1, lenTransform);
					// The can's name is what marks it as special, so the name and the material
					// have to change together.
					allTransform [randomCanIndex].GetComponent<Renderer> ().material = exPlosiveMaterial;
					allTransform [randomCanIndex].name = "canExplosive";
				}
				
				if (BallControl.ballUsedCount > 5) {
					randomCanIndex = Random.Range (1, lenTransform);
					allTransform [randomCanIndex].GetComponent<Renderer> ().material = XtraMaterial;
					allTransform [randomCanIndex].name = "canXtra";
				}
				
				if (BallControl.ballUsedCount > 6) {
					randomCanIndex = Random.Range (1, lenTransform);
					allTransform [randomCanIndex].GetComponent<Renderer> ().material = forceMaterial;
					allTransform [randomCanIndex].name = "canForce";
				}
			}
			break;

		case GameModes.levelMode:
			// Level mode ends as soon as no cans remain on screen, whatever ball count is left.
			if (OnScreenCansCount <= 0) {
				GameEnded = true;
			}
			break;
		}
		//---// 

		//--- Restart The level//
		if (Input.touchCount > 2) {
			// Touching with three or more fingers reloads the current scene.
			Application.LoadLevel (Application.loadedLevelName);
		}
        //---//

        //--- Score Displaying Logic //

        //--- ball count//
        if (lastBallCount != ScoreDisplayer.ballsLeftCount) {
			scoreCard.SendMessage ("ShowChangedBallCount", SendMessageOptions.DontRequireReceiver);
			lastBallCount = ScoreDisplayer.ballsLeftCount;
		}
		if (lastPointsCount != ScoreDisplayer.pointsGainedCount) {
			scoreCard.SendMessage ("ShowChangedPoints", SendMessageOptions.DontRequireReceiver);
            lastPointsCount = ScoreDisplayer.pointsGainedCount;
		}

		// showBallVelocity acts as a one-shot trigger: it is cleared here right after the message
		// is shown. If the message object is null, or an added-ball message waits to be shown (it
		// would be overwritten), the flag stays set.
		if (lastShowBallVelocity != showBallVelocity) {
			if (messageDisplayerObject != null && !showAddedBall) {
				// Velocity is scaled by 100 and rounded, e.g. 0.42 is shown as 42.
				messageDisplayer.message = "Speed <color=red>:</color> " + Mathf.RoundToInt (BallControl.ballVelocity * 100) + " Kmph";
				messageDisplayerObject.SetActive (true);
				showBallVelocity = false;  //--- trigger warning
				lastShowBallVelocity = showBallVelocity;
			}
		}

		if (lastshowAddedBall != showAddedBall) {
			if (messageDisplayerObject != null) {
				// Turning the object off and on again restarts its OnEnable animation even while a
				// message is already showing.
				if (messageDisplayerObject.activeSelf) {
					messageDisplayerObject.SetActive (false);
				}
				messageDisplayerObject.SetActive (true);
				showAddedBall = false;  //--- trigger warning
				lastshowAddedBall = showAddedBall;
			}
		}

		//--- game end ,show scorecard //
		if (lastGamestatus != GameEnded) {
			// Fires once each time GameEnded changes, which sends the final score card request to
			// the object tagged "uiControl".
			GameObject.FindGameObjectWithTag ("uiControl").SendMessage ("ShowFinalScoreCard", SendMessageOptions.DontRequireReceiver);
			lastGamestatus = GameEnded;
		}
		//---// for addding force ball instantly//

		//#Code only for editor// 
		if (Input.GetKeyUp(KeyCode.F) && Application.isEditor) {
			ForceBallCount++;
		}
	}
	//---//

	public static bool isShuttingDown = false;

	
	// A method to safely instantiate objects
	public static GameObject SafeInstantiate(GameObject original, Vector3 position, Quaternion rotation)
	{
		// If the game is shutting down, return null instead of instantiating an object
		if (isShuttingDown)
		{
			// Objects created during quit would outlive scene teardown, so none are made once
			// quitting has begun.
			return null;
		}
		
		// If the game is not shutting down, proceed with the instantiation
		return Instantiate(original, position, rotation);
	}
	
	// This method is called when the application is about to quit
	public void OnApplicationQuit()
	{
		// Set the flag to indicate the game is shutting down
		isShuttingDown = true;
	}
}
