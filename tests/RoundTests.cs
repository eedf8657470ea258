/*
 * Plays whole rounds through the Play helpers and checks how they end. It covers a level round
 * finishing once no cans are left; the score card, rank, stars and saved scores after wins and
 * losses; and pausing, resuming and moving between scenes. Each Enter goes back through Start,
 * which clears PlayerPrefs and resets the static ball and force counts, so every test begins from
 * the menu with no saved progress.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class RoundTests {
	static UIControl Ui => One<UIControl> ();
	/// <summary>
	/// Throws each new ball at the floor instead of a can until GameEnded. The closing wait lets
	/// the end-of-round screens settle before callers read them.
	/// </summary>
	static void ThrowAtFloorUntilTheEnd () {
		while (!GameController.GameEnded) {
			Throw (GameObject.Find ("floor"));
			Wait (2);
		}
		Wait (3);
	}

	[Fact]
	public void LevelRoundEndsWhenNoCansRemain () {
		Enter ("level2");
		Assert.Equal (3, ScoreDisplayer.ballsLeftCount);
		Assert.All (Cans, c => Assert.True (c.GetComponent<Rigidbody> ().isKinematic));
		Throw (Cans[0]);
		// GameEnded stays false in the frame the last can leaves and turns true one 1/60 s step
		// later, with balls still unused.
		WaitFor (() => GameController.OnScreenCansCount == 0);
		Assert.False (GameController.GameEnded);
		Wait (1 / 60f);
		Assert.True (GameController.GameEnded);
		Assert.True (ScoreDisplayer.ballsLeftCount > 0);
	}

	[Fact]
	public void FinalScoreCardRanksAndSaves () {
		Enter ("level2");
		Throw (Cans[0]);
		Wait (5);
		// After five seconds the level card sits at the origin and the in-round scoreCard at (0,
		// 6, 0). One ball clearing level2 ranks Excellent and saves 3 under the scene name.
		Assert.Equal (Vector3.zero, Ui.leveScoreCard.transform.position);
		Assert.Equal (new Vector3 (0, 6, 0), GameObject.Find ("scoreCard").transform.position);
		Assert.Equal ("Excellent", Ui.LevelRankStatus.text);
		Assert.Equal (3, PlayerPrefs.GetInt ("level2"));
		Assert.All (Ui.displaystars.starObjs, s => Assert.Equal (Vector3.one, s.transform.localScale));
		Assert.True (Ui.nextButton.activeSelf);
		Assert.Contains ("AdmobAdsSet", Log);
		Click ("Restart", UiCam);
		Wait (0.1f);
		// A scoreless replay shows No Star but leaves the saved 3 in place.
		ThrowAtFloorUntilTheEnd ();
		Assert.Equal ("No Star", Ui.LevelRankStatus.text);
		Assert.Equal (3, PlayerPrefs.GetInt ("level2"));

		Enter ("level1");
		ThrowAtFloorUntilTheEnd ();
		Assert.Equal ("No Star", Ui.LevelRankStatus.text);
		// A first, scoreless result on a level saves -1, leaves every star at zero scale and hides
		// Next.
		Assert.Equal (-1, PlayerPrefs.GetInt ("level1"));
		Assert.All (Ui.displaystars.starObjs, s => Assert.Equal (Vector3.zero, s.transform.localScale));
		Assert.False (Ui.nextButton.activeSelf);

		Enter ("casualMode");
		Wait (2);
		Throw (Cans[0]);
		Wait (2);
		// Aims at a can whose body is still at rest, skipping any the first throw set moving.
		Throw (Cans.First (c => c.GetComponent<Rigidbody> ().velocity.magnitude == 0));
		ThrowAtFloorUntilTheEnd ();
		Assert.Equal (Vector3.zero, Ui.finalScoreCard.transform.position);
		Assert.Equal (2, ScoreDisplayer.pointsGainedCount);
		Assert.Equal (("2", "2"), (Ui.bestScoreTextMesh.text, Ui.currentScoreTextMesh.text));
		Assert.Equal (2, PlayerPrefs.GetInt ("BestScore"));

		Click ("Again", UiCam);
		Wait (0.1f);
		ThrowAtFloorUntilTheEnd ();
		Assert.Equal (("2", "0"), (Ui.bestScoreTextMesh.text, Ui.currentScoreTextMesh.text));
		Assert.Equal (2, PlayerPrefs.GetInt ("BestScore"));
	}

	[Fact]
	public void PauseResumeAndNavigation () {
		Enter ("casualMode");
		Wait (2);
		var board = Ui.pauseBoard.transform;
		var card = GameObject.Find ("scoreCard").transform;
		// Pausing sets timeScale to 0 at once, yet the board and card still finish their moves
		// within the following wait.
		Click ("Pause", UiCam);
		Assert.True (GameController.GamePaused);
		Assert.Equal (0, Time.timeScale);
		Wait (1.5f);
		Assert.Equal (Vector3.zero, board.position);
		Assert.Equal (new Vector3 (0, 6, 0), card.position);
		Throw (Cans[0]);
		Wait (0.5f);
		Assert.Equal (0, Time.timeScale);
		Click ("Resume", UiCam);
		Assert.Equal (1, Time.timeScale);
		Wait (1.5f);
		// Resume sends the board off to (4, 0, 0) and returns scoreCard to (0, 2.8, 0).
		Assert.Equal (new Vector3 (4, 0, 0), board.position);
		Assert.Equal (new Vector3 (0, 2.8f, 0), card.position);
		Do ("key Escape");
		Assert.True (GameController.GamePaused);
		Do ("key Escape", "wait 1.5");
		Assert.False (GameController.GamePaused);
		Assert.Equal (new Vector3 (4, 0, 0), board.position);

		Do ("key Escape", "wait 1.5");
		Click ("Restart", UiCam);
		Wait (0.1f);
		// Restart reloads the scene, so the old board reference now tests false as a destroyed
		// Unity object.
		Assert.False (board);
		Assert.Equal ((0, 10), (ScoreDisplayer.pointsGainedCount, ScoreDisplayer.ballsLeftCount));
		var controller = One<GameController> ();
		// The touch command reloads the scene as well: the earlier GameController is destroyed
		// while the level name stays casualMode.
		Do ("touch 3", "wait 0.1");
		Assert.False (controller);
		Assert.Equal ("casualMode", Application.loadedLevelName);
		Do ("key Escape", "wait 1.5");
		Click ("Home", UiCam);
		Wait (0.1f);
		Assert.Equal ("mainMenu", Application.loadedLevelName);

		Enter ("level1");
		for (int i = 0; i < 3; i++) {
			Throw (Cans.First (c => c.GetComponent<Rigidbody> ().velocity.magnitude == 0));
			Wait (2);
		}
		Wait (2);
		Assert.True (GameController.GameEnded);
		// Once the round has ended, Escape no longer pauses.
		Do ("key Escape");
		Assert.False (GameController.GamePaused);
		Click ("Next", UiCam);
		Wait (0.1f);
		Assert.Equal ("level2", Application.loadedLevelName);
	}
}
