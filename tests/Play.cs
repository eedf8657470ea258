using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Plays the example host as a player would: typed commands at the points the cameras show.
static class Play {
	static StringWriter log;
	static BallControl thrown;
	public static string Log => log.ToString ();

	public static void Start (params (string key, int value)[] saved) {
		Console.SetOut (log = new StringWriter ());
		PlayerPrefs.DeleteAll ();
		foreach (var (key, value) in saved)
			PlayerPrefs.SetInt (key, value);
		GameController.ForceBallCount = 0;
		DontDestroy.isExits = false;
		thrown = null;
		Host.Start ();
	}
	public static void Do (params string[] commands) {
		foreach (var c in commands)
			Host.Run (c);
	}
	public static void Wait (float seconds) => Do ("wait " + seconds);

	public static GameObject Seen (string name, Camera cam = null) => UnityEngine.Object.FindObjectsOfType<Transform> ().Select (t => t.gameObject)
		.First (g => g.name == name && ScreenPoint (g, cam) is var p && p.z > 0.3f && p.x >= 0 && p.x <= 640 && p.y >= 0 && p.y <= 1136);
	public static Vector3 ScreenPoint (GameObject g, Camera cam = null) => (cam ?? Camera.main).WorldToScreenPoint (g.transform.position);
	public static void Click (string name, Camera cam = null) {
		var p = ScreenPoint (Seen (name, cam), cam);
		Do ($"click {p.x} {p.y}");
	}
	public static Camera UiCam => GameObject.Find ("uiCam").GetComponent<Camera> ();
	public static T One<T> () where T : Component => UnityEngine.Object.FindObjectsOfType<T> ().Single ();
	// The newest ball: a thrown one stays a second beside its copy.
	public static BallControl Ball => UnityEngine.Object.FindObjectsOfType<BallControl> ().Last ();
	public static GameObject[] Cans => GameObject.FindGameObjectsWithTag ("Can");
	public static void WaitFor (Func<bool> done, float seconds = 5) {
		for (int i = 0; i < seconds * 60 && !done (); i++)
			Wait (1 / 60f);
	}
	// Throws at the leftmost can that still stands (or a preferred one) until done, or the balls run out.
	public static void PlayUntil (Func<bool> done, string prefer = null) {
		for (int i = 0; i < 30 && !done () && !GameController.GameEnded; i++) {
			var standing = Cans.Where (c => c.GetComponent<Renderer> ().enabled && c.transform.position.y > 5 && c.GetComponent<Rigidbody> ().velocity.magnitude == 0)
				.OrderBy (c => c.name != prefer).ThenBy (c => c.transform.position.x).FirstOrDefault ();
			if (standing == null)
				Wait (0.5f);
			else {
				Throw (standing);
				WaitFor (done, 1.5f);
			}
		}
	}

	// From the menu into a round: casualMode, or a level (the level-mode lock opens with a saved best score).
	public static void Enter (string scene) {
		ToMode (scene == "casualMode" ? scene : "l-e-v-e-l-Mode", ("BestScore", 1));
		if (scene != "casualMode")
			Click (scene);
		WaitFor (() => Application.loadedLevelName == scene);
		Wait (0.05f);
	}
	public static void ToMode (string mode, params (string, int)[] saved) {
		Start (saved);
		Wait (3);
		Click ("Play");
		Wait (1);
		Click (mode);
		Wait (0.5f);
	}
	// Waits until a new ball may be thrown, then swipes from it to the target.
	public static void Throw (GameObject target) {
		for (int i = 0; i < 300 && (Ball == thrown || !Ball.enabled); i++)
			Wait (0.05f);
		thrown = Ball;
		var from = ScreenPoint (Ball.gameObject);
		var to = ScreenPoint (target);
		Do ($"swipe {from.x} {from.y} {to.x} {to.y}");
	}
}
