/*
 * Plays casual mode through the Play helpers and checks its rules by asserting on the game's
 * static counters and on scene objects. Can groups must arrive in numbered order, each adding a
 * ball and the Xtra message. Each special can must pay its reward once and show its popup or
 * explosion. The score card and message slider must move into place and show the counts.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class CasualTests {
	/// <summary>
	/// The newest can group: of the objects whose names start with canGroup, the last in the order
	/// FindObjectsOfType returns, or null when there is none.
	/// </summary>
	static GameObject Group => Object.FindObjectsOfType<Transform> ().Select (t => t.gameObject).LastOrDefault (g => g.name.StartsWith ("canGroup"));
	/// <summary>
	/// Names of the special cans; a special that has paid is expected to be renamed can.
	/// </summary>
	static string[] Specials = { "canXtra", "canForce", "canExplosive" };

	[Fact]
	public void GroupsFollowEachOtherWithRewards () {
		Enter ("casualMode");
		Assert.Equal (10, ScoreDisplayer.ballsLeftCount);
		WaitFor (() => Group != null);
		Assert.Equal ("canGroup1(Clone)", Group.name);
		Wait (1 / 60f);
		// Each group n is expected to bring the on-screen count to n + 2: three for the first, six
		// for the fourth.
		Assert.Equal (3, GameController.OnScreenCansCount);
		var sound = One<GameController> ().GetComponent<AudioSource> ();
		Assert.True (sound.isPlaying);
		Wait (1);
		Assert.InRange (sound.volume, 0.02f, 0.9f);
		for (int n = 2; n <= 4; n++) {
			int balls = 0;
			// The condition records the ball count at each check until group n shows; once it
			// does, the short-circuit leaves balls at the last count before it, so the next assert
			// means the group added one ball, such as 7 before and 8 after. A negative count also
			// ends the loop.
			PlayUntil (() => Group.name == "canGroup" + n + "(Clone)" || (balls = ScoreDisplayer.ballsLeftCount) < 0);
			Assert.Equal ("canGroup" + n + "(Clone)", Group.name);
			Assert.Equal (balls + 1, ScoreDisplayer.ballsLeftCount);
			Wait (1 / 60f);
			Assert.Equal (n + 2, GameController.OnScreenCansCount);
			Assert.Equal ("Added <color=red>Xtra</color> Ball", messageDisplayer.message);
			var special = Group.GetComponentsInChildren<Transform> ().Count (t => Specials.Contains (t.name));
			// Special cans must appear in a group exactly when more than three balls have been
			// used.
			Assert.Equal (BallControl.ballUsedCount > 3, special > 0);
		}
	}

	[Fact]
	public void SpecialCansPayOnce () {
		Enter ("casualMode");
		foreach (var name in Specials) {
			PlayUntil (() => GameObject.Find (name) != null);
			var can = GameObject.Find (name);
			int balls = ScoreDisplayer.ballsLeftCount, force = GameController.ForceBallCount;
			var eye = Camera.main.transform.position;
			PlayUntil (() => can.name == "can", name);
			Assert.Equal (name == "canXtra" ? balls + 1 : balls, ScoreDisplayer.ballsLeftCount);
			Assert.Equal (name == "canForce" ? force + 1 : force, GameController.ForceBallCount);
			Wait (0.05f);
			// Substring (3) drops the can prefix, so canForce expects Force in the message.
			if (name != "canExplosive")
				Assert.Equal ("Added <color=red>" + name.Substring (3) + "</color> Ball", One<messageDisplayer> ().messageDisplayerTextMesh.text);
			if (name == "canExplosive") {
				Assert.False (can.GetComponent<Renderer> ().enabled);
				Assert.Equal (RigidbodyConstraints.FreezePosition, can.GetComponent<Rigidbody> ().constraints);
				Assert.NotNull (GameObject.Find ("explosion(Clone)"));
				Wait (0.1f);
				Assert.NotEqual (eye, Camera.main.transform.position);
				Assert.True (can.transform.localScale.x > 1);
				// The exploded can must keep its local position through the next second, and only
				// then move.
				var at = can.transform.localPosition;
				var around = Cans;
				Wait (1);
				Assert.Contains (around, c => c.GetComponent<AudioSource> ().isPlaying);
				Assert.Equal (at, can.transform.localPosition);
				WaitFor (() => !can.transform.localPosition.Equals (at), 1);
				Assert.NotEqual (at, can.transform.localPosition);
			} else {
				var popUp = GameObject.Find (name == "canXtra" ? "xtraPopUp(Clone)" : "forcePopUp(Clone)");
				var full = new Vector3 (-2.4f, -1.4f, 0.001f);
				WaitFor (() => popUp.transform.localScale.Equals (full));
				Assert.Equal (full, popUp.transform.localScale);
				Wait (1);
				Assert.InRange (popUp.GetComponent<Renderer> ().material.color.a, 0.01f, 0.99f);
				WaitFor (() => !popUp);
				Assert.False (popUp);
			}
		}
	}

	[Fact]
	public void ScoreCardAndMessagesSlide () {
		Enter ("casualMode");
		var card = One<ScoreDisplayer> ();
		var slider = One<GameController> ().messageDisplayerObject.GetComponent<messageDisplayer> ().sliderParent;
		Wait (2);
		Assert.Equal (card.showAtPosition, card.transform.position);
		Assert.Equal (("10", "0"), (card.ballCountTextMesh.text, card.pointsCountTextMesh.text));
		PlayUntil (() => slider.gameObject.activeInHierarchy);
		Assert.Equal (new Vector3 (-4, 0, 0), slider.localPosition);
		WaitFor (() => ScoreDisplayer.pointsGainedCount > 0);
		Wait (0.1f);
		Assert.Equal ("1", card.pointsCountTextMesh.text);
		Assert.NotEqual (Vector3.one, card.pointsCountTextMesh.transform.localScale);
		Wait (1.1f);
		Assert.Equal (Vector3.zero, slider.localPosition);
		Assert.StartsWith ("Speed", slider.GetComponentsInChildren<TextMesh> ()[0].text);
		WaitFor (() => ScoreDisplayer.ballsLeftCount == 9);
		Assert.Equal ("9", card.ballCountTextMesh.text);
		Wait (3);
		Assert.Equal (Vector3.one, card.pointsCountTextMesh.transform.localScale);
		Assert.False (slider.gameObject.activeInHierarchy);

		PlayUntil (() => GameController.OnScreenCansCount == 0);
		Assert.True (slider.gameObject.activeInHierarchy);
		Wait (1 / 60f);
		Assert.Equal (new Vector3 (-4, 0, 0), slider.localPosition);
		Assert.Contains ("Xtra", slider.GetComponentsInChildren<TextMesh> ()[0].text);
	}
}
