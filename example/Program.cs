using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

// The example host: plays the engine's part. It registers the scenes, loads mainMenu, then reads commands:
// click X Y, swipe X1 Y1 X2 Y2, key NAME, touch N, wait SECONDS, look, quit.
public static class Host {
	public static void Main () {
		Start ();
		string line;
		while (!Engine.quit && (line = Console.ReadLine ()) != null && Run (line)) { }
	}

	public static void Start () {
		Engine.Reset ();
		Engine.AddScene ("mainMenu", Scenes.MainMenu);
		Engine.AddScene ("casualMode", Scenes.CasualMode);
		Engine.AddScene ("level1", Scenes.Level1);
		Engine.AddScene ("level2", Scenes.Level2);
		Application.LoadLevel ("mainMenu");
		Engine.Frame ();
	}

	// Runs one command; false once the host should end.
	public static bool Run (string line) {
		var w = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
		float N (int i) => float.Parse (w[i], CultureInfo.InvariantCulture);
		try {
			Do (w, N);
		} catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException) {
			Console.WriteLine ("commands: click X Y, swipe X1 Y1 X2 Y2, key NAME, touch N, wait SECONDS, look, quit");
		}
		return !Engine.quit && w.FirstOrDefault () != "quit";
	}

	static void Do (string[] w, Func<int, float> N) {
		switch (w.FirstOrDefault ()) {
		case "click":
			Input.mousePosition = new Vector3 (N (1), N (2));
			Press (KeyCode.Mouse0, () => { });
			break;
		case "swipe":
			Input.mousePosition = new Vector3 (N (1), N (2));
			Press (KeyCode.Mouse0, () => Input.mousePosition = new Vector3 (N (3), N (4)));
			break;
		case "key":
			Press (Enum.Parse<KeyCode> (w[1]), () => { });
			break;
		case "touch":
			Input.touchCount = (int)N (1);
			Engine.Frame ();
			Input.touchCount = 0;
			break;
		case "wait":
			for (int i = (int)Math.Round (N (1) * 60); i > 0 && !Engine.quit; i--)
				Engine.Frame ();
			break;
		case "look":
			Look ();
			break;
		case "quit":
		case null:
			break;
		default:
			throw new FormatException ();
		}
	}

	static void Press (KeyCode key, Action between) {
		Input.Press (key);
		Engine.Frame ();
		between ();
		Input.Release (key);
		Engine.Frame ();
	}

	// Prints what each camera shows: object names with their screen points, and the text of each TextMesh.
	static void Look () {
		foreach (var cam in UnityEngine.Object.FindObjectsOfType<Camera> ()) {
			Console.WriteLine (cam.name + " shows:");
			foreach (var r in UnityEngine.Object.FindObjectsOfType<Renderer> ().Where (r => r.enabled)) {
				var p = cam.WorldToScreenPoint (r.transform.position);
				if (p.z > 0.3f && p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height)
					Console.WriteLine ($"  {r.name} {p.x:0} {p.y:0}" + (r.GetComponent<TextMesh> () is TextMesh t ? $" \"{t.text}\"" : ""));
			}
		}
	}
}
