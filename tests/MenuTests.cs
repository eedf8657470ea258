/*
 * Drives the main menu through the Play helpers and checks where the camera goes for each screen,
 * what the level-mode screen shows from saved results, which scene a choice loads, and what the
 * Escape and G keys do.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class MenuTests {
	static Vector3 CameraAt => Camera.main.transform.position;

	[Fact]
	public void MenuNavigation () {
		Start ();
		Wait (1);
		// The camera is expected to start at (0, 15, -10) and settle at (0, 1, -10) by three
		// seconds.
		Assert.Equal (new Vector3 (0, 15, -10), CameraAt);
		Wait (2);
		Assert.Equal (new Vector3 (0, 1, -10), CameraAt);
		Click ("Play");
		Assert.NotNull (GameObject.Find ("touchEffect(Clone)"));
		Wait (1);
		Assert.Null (GameObject.Find ("touchEffect(Clone)"));
		Assert.Equal (new Vector3 (-10, 15, -10), CameraAt);
		Click ("BackToMainMenu");
		Wait (1);
		Click ("Credits");
		Wait (1);
		Assert.Equal (new Vector3 (-10, 1, -10), CameraAt);
		Click ("BackToMainMenu");
		Wait (1);
		Click ("More");
		Click ("Review");
		// The log must hold exactly two OpenURL lines by now.
		Assert.Equal (2, Log.Split ('\n').Count (l => l.StartsWith ("OpenURL https://")));
		Do ("key Escape");
		Wait (1);
		Assert.Equal (new Vector3 (0, 15, -10), CameraAt);
		// The first Escape returns to the main menu; only the second quits.
		Assert.False (Engine.quit);
		Do ("key Escape");
		Assert.True (Engine.quit);
	}

	[Fact]
	public void MenuResultsShowStarsAndLocks () {
		ToMode ("l-e-v-e-l-Mode", ("level1", 2), ("level2", -1));
		// Without BestScore the camera stays on the play screen; the next call adds it and reaches
		// the level screen at (10, 1, -10).
		Assert.Equal (new Vector3 (-10, 15, -10), CameraAt);

		ToMode ("l-e-v-e-l-Mode", ("level1", 2), ("level2", -1), ("BestScore", 3));
		Assert.Equal (new Vector3 (10, 1, -10), CameraAt);
		Assert.Empty (Object.FindObjectsOfType<levelModeLock> ());
		Transform Part (string level, string part) => GameObject.Find (level).GetComponentsInChildren<Transform> ().Single (t => t.name == part);
		Assert.Equal ("two stars", Part ("level1", "stars").GetComponent<Renderer> ().material.mainTexture.name);
		Assert.False (Part ("level1", "lock").gameObject.activeSelf);
		// A result of -1 is expected to show no star and keep the level locked.
		Assert.Equal ("no star", Part ("level2", "stars").GetComponent<Renderer> ().material.mainTexture.name);
		Assert.True (Part ("level2", "lock").gameObject.activeSelf);
	}

	[Fact]
	public void StartRoundFromMenu () {
		ToMode ("casualMode");
		Assert.Equal (new Vector3 (10, 15, -10), CameraAt);
		Wait (0.6f);
		Assert.Equal ("casualMode", Application.loadedLevelName);
		Assert.Equal (10, ScoreDisplayer.ballsLeftCount);

		ToMode ("l-e-v-e-l-Mode", ("BestScore", 1));
		Click ("level3");
		Wait (1.5f);
		// A level with no scene logs a message and leaves the main menu loaded.
		Assert.Contains ("such level not exists", Log);
		Assert.Equal ("mainMenu", Application.loadedLevelName);

		ToMode ("l-e-v-e-l-Mode", ("BestScore", 1));
		Click ("level1");
		Wait (0.5f);
		Assert.Equal (new Vector3 (10, 15, -10), CameraAt);
		Wait (1);
		Assert.Equal ("level1", Application.loadedLevelName);
		Assert.Equal (GameController.GameModes.levelMode, GameController.selectedMode);
		Assert.Equal (3, ScoreDisplayer.ballsLeftCount);
	}

	[Fact]
	public void ScreenshotKeyCountsShots () {
		Start ();
		Screen.SetResolution (320, 480, false);
		Do ("key G", "key G");
		// Key G is expected to leave a width of 640 and a log of 640X1136 although 320 was set,
		// and each press adds one to the number pref.
		Assert.Equal (640, Screen.width);
		Assert.Contains ("takenShot with 640X1136", Log);
		Assert.Equal (2, PlayerPrefs.GetInt ("number"));
	}
}
