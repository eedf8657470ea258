/*
 * Checks the throw itself through the Play helpers. It covers which swipes launch a ball, how hard
 * a hit pushes a can and how the hit is scored, the force ball's look, sound and push, and how
 * balls are replaced until the last one.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class ThrowTests {
	/// <summary>
	/// A can that has been hit drops out of this set as soon as its body starts moving.
	/// </summary>
	static GameObject[] Standing => Cans.Where (c => c.GetComponent<Rigidbody> ().velocity.magnitude == 0).ToArray ();
	// Throws at a standing can and waits for the hit; gives the push the can got, as a multiple of a plain
	// ball's push for this swipe.
	static float ThrowAndPush () {
		// Taken before the throw, so the hit can is the one that leaves the standing set.
		var standing = Standing;
		Throw (standing[0]);
		WaitFor (() => Standing.Length < standing.Length);
		var body = standing.Except (Standing).First ().GetComponent<Rigidbody> ();
		// Speed times mass, divided by ballVelocity × 4100 × fixedDeltaTime. A can of mass 1
		// moving at exactly that speed gives 1.
		return body.velocity.magnitude * body.mass / (BallControl.ballVelocity * 4100 * Time.fixedDeltaTime);
	}

	[Fact]
	public void ThrowNeedsALongSwipeThatEndsOnSomething () {
		Enter ("casualMode");
		var ball = Ball;
		// A new ball grows from under half scale to full and stays disabled, so it can't be
		// thrown, until then.
		Assert.True (ball.transform.localScale.x < 0.5f);
		Assert.False (ball.enabled);
		Wait (2);
		Assert.Equal (Vector3.one, ball.transform.localScale);
		Assert.True (ball.enabled);
		var start = ball.transform.position;
		var p = ScreenPoint (ball.gameObject);
		// A short 20 × 60 pixel swipe and one ending at the screen corner both leave the ball in
		// place. timeScale is 1.5 while the ball waits and drops to 1 once it is thrown.
		Do ($"swipe {p.x} {p.y} {p.x + 20} {p.y + 60}", $"swipe {p.x} {p.y} 630 1130", "wait 0.5");
		Assert.Equal (start, ball.transform.position);
		Assert.Equal (1.5f, Time.timeScale);
		Throw (Cans[0]);
		Wait (0.1f);
		Assert.Equal (1, Time.timeScale);
		Assert.True (ball.GetComponent<AudioSource> ().isPlaying);
		Assert.True (ball.transform.position.z > start.z + 1);
	}

	[Fact]
	public void HitPushesTheCanAndScoresItOnce () {
		Enter ("casualMode");
		Wait (2);
		var can = Cans[0];
		Assert.InRange (ThrowAndPush (), 0.9f, 1.1f);
		Assert.Single (Object.FindObjectsOfType<Transform> (), t => t.name.StartsWith ("hitEffect"));
		Assert.NotEqual (1, Time.timeScale);
		Wait (0.1f);
		// The shown speed is ballVelocity × 100, rounded to a whole number.
		Assert.Equal ("Speed <color=red>:</color> " + Mathf.RoundToInt (BallControl.ballVelocity * 100) + " Kmph", messageDisplayer.message);
		Wait (3);
		Assert.DoesNotContain (Object.FindObjectsOfType<Transform> (), t => t.name.StartsWith ("hitEffect"));
		Assert.False (can);
		Assert.InRange (ScoreDisplayer.pointsGainedCount, 1, 2);
		// Points equal the cans gone from the three on screen, so one or two, depending on whether
		// the hit can knocks another down.
		Assert.Equal (3 - GameController.OnScreenCansCount, ScoreDisplayer.pointsGainedCount);
	}

	[Fact]
	public void ForceBallLooksSoundsAndPushesHarder () {
		Enter ("casualMode");
		Wait (2);
		Throw (Cans[0]);
		// F adds one to ForceBallCount. The next ball spawned becomes the force ball, and throwing
		// it sets the count back to 0.
		Do ("key F");
		Assert.Equal (1, GameController.ForceBallCount);
		Wait (2);
		var mover = Ball.GetComponent<ballMover> ();
		Assert.True (mover.isForceBall);
		Assert.Equal ("forceBall", mover.GetComponent<Renderer> ().sharedMaterials[0].name);
		Assert.False (mover.Rotar.activeSelf);
		Assert.True (ThrowAndPush () > 3.9f);
		Assert.Equal (0, GameController.ForceBallCount);
		Assert.Equal (1, mover.speed);
		Assert.True (mover.Rotar.activeSelf);
		var sound = mover.GetComponent<AudioSource> ();
		Assert.True (sound.isPlaying && sound.loop && sound.clip == mover.forceSound);

		// Thrown at the wall as the platform starts away from it, so its cans stay out of the flight.
		Enter ("level2");
		Do ("key F");
		mover = Ball.GetComponent<ballMover> ();
		sound = mover.GetComponent<AudioSource> ();
		Wait (2);
		WaitFor (() => GameObject.Find ("platfrom").transform.position.x < -10.99f);
		Throw (GameObject.Find ("wall"));
		// Hitting the wall swaps the looping force sound for the wallHit clip, played without
		// looping.
		WaitFor (() => sound.clip == mover.wallHit, 2);
		Assert.True (sound.clip == mover.wallHit && !sound.loop);
	}

	[Fact]
	public void EachBallIsReplacedOnceUntilTheLast () {
		Enter ("level1");
		// Each throw at the floor uses one ball. While balls remain, exactly one waits at (-10, 1,
		// -10); after the last, none spawns and the round ends.
		for (int left = 2; left >= 0; left--) {
			Throw (GameObject.Find ("floor"));
			Wait (2.5f);
			Assert.Equal (left, ScoreDisplayer.ballsLeftCount);
			var balls = Object.FindObjectsOfType<BallControl> ();
			Assert.Equal (left > 0 ? 1 : 0, balls.Length);
			Assert.All (balls, b => Assert.Equal (new Vector3 (-10, 1, -10), b.transform.position));
			Assert.Equal (left == 0, GameController.GameEnded);
		}
	}
}
