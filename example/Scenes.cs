/*
 * Builds each scene as a tree of GameObjects in code and sets the fields that the game's scripts
 * read. Make is the single constructor: it places an object at a local position under an optional
 * parent, sets its tag, and adds a Renderer and an optional BoxCollider; Button, Text and Prefab
 * wrap it. Each scene method runs while the engine is building a scene, so no script gets OnEnable
 * or Start until the whole scene exists. Objects passed through Prefab leave the live scene and
 * serve only as templates for Instantiate. Casual mode and both levels start from Round, which
 * builds the shared round objects and wires them to the GameController it returns.
 */
using System.Linq;
using UnityEngine;

// The game's scenes, built in code from its classes with the names, tags and fields they expect.
// Art and sound are blank placeholders.
public static class Scenes {
	/// <summary>
	/// The position is local, so under a parent it is an offset from the parent's world position. A
	/// null tag keeps the default tag. With render false the object gets no Renderer, which keeps
	/// it out of the host's look output, since look lists only enabled Renderers.
	/// </summary>
	static GameObject Make (string name, float x, float y, float z = 0, GameObject parent = null, string tag = null, bool render = true, Vector3? box = null) {
		var g = new GameObject (name);
		g.transform.parent = parent?.transform;
		g.transform.localPosition = new Vector3 (x, y, z);
		g.tag = tag ?? g.tag;
		if (render)
			g.AddComponent<Renderer> ();
		if (box != null)
			g.AddComponent<BoxCollider> ().size = box.Value;
		return g;
	}
	/// <summary>
	/// Every button gets a 1.2 by 0.6 by 0.2 box collider; the mode buttons overwrite this size
	/// after they are made.
	/// </summary>
	static GameObject Button (string name, float x, float y, GameObject parent = null) => Make (name, x, y, 0, parent, box: new Vector3 (1.2f, 0.6f, 0.2f));
	/// <summary>
	/// The text sits at z -0.1, nearer the cameras (which stand at negative z) than its parent. It
	/// has a Renderer, so look prints it together with its text.
	/// </summary>
	static TextMesh Text (string name, float x, float y, GameObject parent) => Make (name, x, y, -0.1f, parent).AddComponent<TextMesh> ();
	static Material Mat (string name) => new Material (Shader.Find ("Standard")) { name = name };
	static Texture Tex (string name) => new Texture { name = name };
	/// <summary>
	/// Engine.Prefab flags the whole subtree as a prefab and removes it from the live object list,
	/// so Find and the frame loop skip it and only clones made by Instantiate take part in play.
	/// </summary>
	static GameObject Prefab (GameObject g) {
		Engine.Prefab (g);
		return g;
	}

	public static void MainMenu () {
		// The menu is one scene laid out in regions: the logo at (0, 15), the main buttons near
		// the origin, mode selection at x -10 between y 12 and 17, credits at x -10 near y 0, and
		// level selection around x 10. The camera is placed level with the logo.
		var cam = Make ("Main Camera", 0, 15, -10, tag: "MainCamera", render: false);
		cam.AddComponent<Camera> ();
		var menu = cam.AddComponent<MainMenu> ();
		menu.effect = Prefab (Make ("touchEffect", 0, 0));
		menu.starGroup = new[] { Tex ("no star"), Tex ("one star"), Tex ("two stars"), Tex ("three stars") };
		cam.AddComponent<SepiaToneEffect> ().shader = Shader.Find ("Sepia");
		var persistent = Make ("persistent", 0, 0, render: false);
		persistent.AddComponent<DontDestroy> ();
		persistent.AddComponent<takeScreenShot> ();

		Make ("logo", 0, 15);
		Button ("Play", 0, 2.5f);
		Button ("Credits", 0, 1);
		Button ("More", -1.5f, -1);
		Button ("Review", 1.5f, -1);

		var modes = Make ("modeSelection", -10, 15, render: false).AddComponent<ModeTween> ();
		modes.casualObj = Button ("casualMode", -10, 17);
		modes.levelObj = Button ("l-e-v-e-l-Mode", -10, 14.5f);
		foreach (var mode in new[] { modes.casualObj, modes.levelObj }) {
			// Both mode buttons get the same negative scale and a collider 10 deep along z,
			// replacing the 1.2 by 0.6 Button default.
			mode.transform.localScale = new Vector3 (-2.5f, -2.5f, 0.01f);
			mode.GetComponent<BoxCollider> ().size = new Vector3 (0.5f, 0.25f, 10);
		}
		// This lock has the same x and y as the l-e-v-e-l-Mode button but sits 0.5 nearer the
		// camera, with its own 1.6 by 0.8 collider.
		Make ("lock", -10, 14.5f, -0.5f, box: new Vector3 (1.6f, 0.8f, 0.2f)).AddComponent<levelModeLock> ();
		Button ("BackToMainMenu", -10, 12);

		Make ("credits", -10, 2.5f);
		Button ("BackToMainMenu", -10, -1);

		// Each level button is tagged LevelButtonParent and gets two uncollided children: stars,
		// 0.5 below its centre at z -0.1, and lock, at its centre at z -0.2.
		foreach (var (level, x, y) in new[] { ("level1", 9f, 2.5f), ("level2", 11f, 2.5f), ("level3", 10f, 0f) }) {
			var button = Button (level, x, y);
			button.tag = "LevelButtonParent";
			Make ("stars", 0, -0.5f, -0.1f, button);
			Make ("lock", 0, 0, -0.2f, button);
		}
		Button ("BackToMainMenu", 10, -2);
		Make ("loading", 10, 15);
	}

	public static void CasualMode () {
		var game = Round ();
		// The six can spots form a pyramid relative to their group: three on y 6, two on y 7.5 and
		// one on y 9.
		var cans = new[] { (-1.5f, 6f), (0f, 6f), (1.5f, 6f), (-0.75f, 7.5f), (0.75f, 7.5f), (0f, 9f) };
		// Range(1, 4) gives n from 1 to 4, and group n takes the first n + 2 spots, so the groups
		// hold 3, 4, 5 and 6 cans. For n = 2, the fourth can stands at (-0.75, 7.5), above the gap
		// between the first two. Each group is a prefab at x -10, so a can at local x -1.5 lands
		// at world x -11.5.
		game.canContainers = Enumerable.Range (1, 4).Select (n => {
			var group = Make ("canGroup" + n, -10, 0, render: false);
			foreach (var (x, y) in cans.Take (n + 2))
				Can (x, y, group);
			return Prefab (group);
		}).ToArray ();
		Make ("background", -10, 6, 10).AddComponent<ScrollingUVs> ();
	}

	public static void Level1 () {
		Round ();
		// These cans have no parent, so their positions are world positions. They match the
		// three-can casual group: -10 plus -1.5, 0 and 1.5.
		foreach (var x in new[] { -11.5f, -10f, -8.5f })
			Can (x, 6, null);
		Make ("spinner", -13, 8, 2, box: Vector3.one).AddComponent<simpleRotate> ().speed = 90;
		Make ("sign", -7, 8, 2).AddComponent<RandomRotation> ();
	}

	public static void Level2 () {
		Round ();
		// The two cans are children of the platform, so each starts at the platform's position
		// plus its offset, (-10.75, 6.5) and (-9.25, 6.5), and follows any move of the platform.
		// The lineMover targets lie 1 unit either side of the platform's starting x.
		var platform = Make ("platfrom", -10, 3.5f, 0, box: new Vector3 (4, 0.5f, 1));
		Can (-0.75f, 3, platform);
		Can (0.75f, 3, platform);
		var mover = platform.AddComponent<lineMover> ();
		mover.targets = new[] { Make ("target1", -11, 3.5f).transform, Make ("target2", -9, 3.5f).transform };
		mover.speed = 2;
		Make ("wall", -13, 6, 2, box: Vector3.one).AddComponent<shakeCamera> ();
	}

	static GameObject Can (float x, float y, GameObject group) {
		var can = Make ("can", x, y, 0, group, "Can", box: Vector3.one);
		can.AddComponent<Rigidbody> ();
		can.AddComponent<canPointsAdder> ().canFallDown = new AudioClip ("canFallDown");
		return can;
	}

	// What every round has: the controller (made first, so its Start runs before the cans'), cameras, floor,
	// side wall, ball, score card, message, pause board and final cards.
	static GameController Round () {
		var controller = Make ("GameController", 0, 0, render: false);
		controller.AddComponent<AudioSource> ().clip = new AudioClip ("canGroupSpawn");
		var game = controller.AddComponent<GameController> ();
		game.gameGravity = new Vector3 (0, -20, 0);
		game.exPlosiveMaterial = Mat ("explosive");
		game.XtraMaterial = Mat ("xtra");
		game.forceMaterial = Mat ("force");

		// Rounds are built around x -10: the camera, floor, ball and cans all share that x, while
		// the UI objects sit near the origin in front of uiCam.
		var cam = Make ("Main Camera", -10, 1.5f, -16, tag: "MainCamera", render: false);
		cam.transform.rotation = Quaternion.Euler (-10, 0, 0);
		cam.AddComponent<Camera> ();
		cam.AddComponent<shakeCamera> ();
		cam.AddComponent<TwirlEffect> ().shader = Shader.Find ("Twirl");
		cam.AddComponent<VortexEffect> ().shader = Shader.Find ("Vortex");
		// The floor box is 25 deep and centred at z -7.5, so it spans z -20 to 5 and lies under
		// both the camera at z -16 and the ball at z -10.
		Make ("floor", -10, -0.5f, -7.5f, box: new Vector3 (12, 1, 25));
		Make ("sideWall", -17, 4, 0, tag: "SideObj", box: new Vector3 (1, 10, 10));

		var ball = Make ("Ball", -10, 1, -10, box: Vector3.one);
		ball.AddComponent<Rigidbody> ();
		ball.AddComponent<AudioSource> ();
		var mover = ball.AddComponent<ballMover> ();
		mover.normalBallMaterial = Mat ("ball");
		mover.forceBallMaterial = Mat ("forceBall");
		// The rotor is a child at offset zero, so it always sits at the ball's position.
		mover.Rotar = Make ("rotor", 0, 0, 0, ball);
		mover.forceSound = new AudioClip ("force");
		mover.ballThrowSound = new AudioClip ("throw");
		mover.wallHit = new AudioClip ("wallHit");
		ball.AddComponent<ballScale> ();
		var control = ball.AddComponent<BallControl> ();
		control.ballMoveScript = mover;
		control.normalCanTexture = Tex ("can");
		control.effect = new[] { Prefab (Make ("hitEffect1", 0, 0)), Prefab (Make ("hitEffect2", 0, 0)) };
		control.exPlosionParticle = Prefab (Make ("explosion", 0, 0));
		control.xtraPopUp = Prefab (Make ("xtraPopUp", 0, 0));
		control.forcePopUp = Prefab (Make ("forcePopUp", 0, 0));
		// xtraPopUp is added after the pop-ups became prefabs, so it gets no OnEnable on the
		// templates and starts running only in each clone.
		control.xtraPopUp.AddComponent<xtraPopUp> ();
		control.forcePopUp.AddComponent<xtraPopUp> ();

		var ui = Make ("uiControl", 0, 0, tag: "uiControl", render: false).AddComponent<UIControl> ();
		ui.uiCam = Make ("uiCam", 0, 0, -6, render: false).AddComponent<Camera> ();
		var card = Make ("scoreCard", 0, 0.8f, 0, tag: "inGameScore");
		var score = card.AddComponent<ScoreDisplayer> ();
		score.showAtPosition = new Vector3 (0, 2.8f, 0);
		score.hideAtPosition = new Vector3 (0, 6, 0);
		score.ballCountTextMesh = Text ("ballCount", -0.8f, 0, card);
		score.pointsCountTextMesh = Text ("points", 0.8f, 0, card);
		Button ("Pause", 1.5f, 3.1f).transform.localScale = new Vector3 (0.5f, 0.8f, 1);

		var message = Make ("messageDisplayer", 0, 1.5f, render: false);
		var displayer = message.AddComponent<messageDisplayer> ();
		var slider = Make ("slider", -4, 0, 0, message, render: false);
		displayer.sliderParent = slider.transform;
		displayer.messageDisplayerTextMesh = Text ("message", 0, 0, slider);
		// The shadow text is offset by (0.05, -0.05) from the main text under the same slider, so
		// the two move together when the slider moves.
		displayer.messageDisplayerShadowTextMesh = Text ("messageShadow", 0.05f, -0.05f, slider);
		// The tween start equals the slider's starting local position of x -4.
		displayer.tweenStartPosition = new Vector3 (-4, 0, 0);
		displayer.tweenEndPosition = new Vector3 (4, 0, 0);

		ui.pauseBoard = Make ("pauseBoard", 4, 0);
		Button ("Resume", 0, 1, ui.pauseBoard);
		Button ("Restart", 0, 0, ui.pauseBoard);
		Button ("Home", 0, -1, ui.pauseBoard);

		ui.finalScoreCard = Make ("finalScoreCard", 0, -8);
		ui.bestScoreTextMesh = Text ("bestScore", 0, 1, ui.finalScoreCard);
		ui.currentScoreTextMesh = Text ("currentScore", 0, 0.3f, ui.finalScoreCard);
		Button ("Again", -0.8f, -1, ui.finalScoreCard);
		Button ("Home", 0.8f, -1, ui.finalScoreCard);

		ui.leveScoreCard = Make ("levelScoreCard", 0, 8);
		ui.displaystars = ui.leveScoreCard.AddComponent<starDisplayController> ();
		ui.displaystars.starObjs = new[] { Make ("star1", -0.8f, 1, 0, ui.leveScoreCard), Make ("star2", 0, 1.2f, 0, ui.leveScoreCard), Make ("star3", 0.8f, 1, 0, ui.leveScoreCard) };
		// Three zero vectors, one per star object, fill this array until something writes into it.
		ui.displaystars.originalScale = new Vector3[3];
		ui.LevelRankStatus = Text ("rankStatus", 0, 0.3f, ui.leveScoreCard);
		// The rank text starts inactive, so Engine.Live skips it and look does not list it.
		ui.LevelRankStatus.gameObject.SetActive (false);
		Button ("Restart", -0.8f, -1.2f, ui.leveScoreCard);
		Button ("Home", 0, -1.2f, ui.leveScoreCard);
		ui.nextButton = Button ("Next", 0.8f, -1.2f, ui.leveScoreCard);

		// The controller is linked directly to the score card and message objects; CasualMode then
		// sets canContainers on the returned controller.
		game.scoreCard = card;
		game.messageDisplayerObject = message;
		return game;
	}
}
