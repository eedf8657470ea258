// Replacement for the iTween tween library (a third-party Unity asset that no registry serves), written from the
// calls this game makes: each call adds an iTween component to its target that tweens over the frames, with the
// named ease curves, sends onupdate and oncomplete by name, and removes itself when done.
using System;
using Random = UnityEngine.Random;
using System.Collections;
using System.Linq;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeInSine, easeOutSine, easeInBack, easeOutBack, easeInOutBack, easeOutExpo, easeInElastic, easeOutElastic }
	public enum LoopType { none, pingPong }

	string kind, tweenName;
	Hashtable args;
	float time = 1, delay, clock;
	bool unscaled, local, begun, done, backwards;
	EaseType ease = EaseType.easeOutExpo;
	LoopType loop;
	Action<float> apply;

	public static Hashtable Hash (params object[] pairs) {
		var table = new Hashtable ();
		for (int i = 0; i + 1 < pairs.Length; i += 2)
			table[((string)pairs[i]).ToLower ()] = pairs[i + 1];
		return table;
	}

	public static void MoveTo (GameObject target, Hashtable args) => Launch (target, "move", args);
	public static void ScaleTo (GameObject target, Hashtable args) => Launch (target, "scale", args);
	public static void ScaleTo (GameObject target, Vector3 scale, float time) => ScaleTo (target, Hash ("scale", scale, "time", time));
	public static void ValueTo (GameObject target, Hashtable args) => Launch (target, "value", args);
	public static void ShakePosition (GameObject target, Vector3 amount, float time) => Launch (target, "shake", Hash ("amount", amount, "time", time));
	public static void PunchScale (GameObject target, Hashtable args) => Launch (target, "punch", args);
	public static void FadeTo (GameObject target, Hashtable args) => Launch (target, "fade", args);
	public static void AudioTo (GameObject target, float volume, float pitch, float time) => Launch (target, "audio", Hash ("volume", volume, "pitch", pitch, "time", time));
	public static void StopByName (string name) {
		foreach (var tween in FindObjectsOfType<iTween> ().Where (t => t.tweenName == name))
			tween.Stop ();
	}

	static void Launch (GameObject target, string kind, Hashtable args) {
		var tween = target.AddComponent<iTween> ();
		tween.kind = kind;
		tween.args = args;
		tween.tweenName = args["name"] as string;
		tween.time = args.ContainsKey ("time") ? Convert.ToSingle (args["time"]) : 1;
		tween.delay = args.ContainsKey ("delay") ? Convert.ToSingle (args["delay"]) : 0;
		tween.unscaled = args["ignoretimescale"] is bool b && b;
		tween.local = args["islocal"] is bool l && l;
		tween.ease = args["easetype"] as EaseType? ?? (kind == "shake" || kind == "punch" ? EaseType.linear : EaseType.easeOutExpo);
		tween.loop = args["looptype"] as LoopType? ?? LoopType.none;
	}

	void Stop () {
		done = true;
		Destroy (this);
	}

	void Update () {
		if (args == null || done)
			return;
		clock += unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
		if (clock < delay)
			return;
		if (!begun)
			Begin ();
		float t = time > 0 ? Math.Min ((clock - delay) / time, 1) : 1;
		apply (Ease (ease, backwards ? 1 - t : t));
		if (t < 1)
			return;
		if (loop == LoopType.pingPong) {
			backwards = !backwards;
			clock = delay;
			return;
		}
		Stop ();
		if (args["oncomplete"] is string message)
			gameObject.SendMessage (message, SendMessageOptions.DontRequireReceiver);
	}

	// Takes the start values when the tween begins, after its delay; a tween of the same kind that runs on the
	// target then stops (value tweens run side by side).
	void Begin () {
		begun = true;
		if (kind != "value")
			foreach (var other in GetComponents<iTween> ().Where (t => t != this && t.begun && t.kind == kind))
				other.Stop ();
		var t = transform;
		switch (kind) {
		case "move":
			var start = local ? t.localPosition : t.position;
			// Without position, z is read (a missing z gives 0 through Convert.ToSingle) and x and
			// y stay at the start; iTween's MoveTo also takes x and y on their own, which this
			// ignores.
			var end = args["position"] as Vector3? ?? new Vector3 (start.x, start.y, Convert.ToSingle (args["z"]));
			apply = p => {
				if (local)
					t.localPosition = Vector3.Lerp (start, end, p);
				else
					t.position = Vector3.Lerp (start, end, p);
			};
			break;
		case "scale":
			var from = t.localScale;
			var to = (Vector3)args["scale"];
			apply = p => t.localScale = Vector3.Lerp (from, to, p);
			break;
		case "value":
			// Only numbers are tweened; iTween's ValueTo also takes vectors, colors and rects,
			// which Convert.ToSingle here cannot turn into a float.
			float a = Convert.ToSingle (args["from"]), b = Convert.ToSingle (args["to"]);
			apply = p => gameObject.SendMessage ((string)args["onupdate"], a + (b - a) * p, SendMessageOptions.DontRequireReceiver);
			break;
		case "shake":
			var origin = t.position;
			var amount = (Vector3)args["amount"];
			apply = p => t.position = p >= 1 ? origin : origin + new Vector3 (amount.x * Random.Range (-1f, 1f), amount.y * Random.Range (-1f, 1f), amount.z * Random.Range (-1f, 1f)) * (1 - p);
			break;
		case "punch":
			var size = t.localScale;
			var punch = (Vector3)args["amount"];
			apply = p => t.localScale = size + punch * (MathF.Sin (p * MathF.PI * 4) * (1 - p));
			break;
		case "fade":
			var mats = GetComponentsInChildren<Renderer> ().Select (r => r.material).ToList ();
			var alphas = mats.Select (m => m.color.a).ToList ();
			float alpha = Convert.ToSingle (args["alpha"]);
			apply = p => {
				for (int i = 0; i < mats.Count; i++)
					mats[i].color.a = alphas[i] + (alpha - alphas[i]) * p;
			};
			break;
		case "audio":
			var source = GetComponent<AudioSource> ();
			float volume = source.volume, pitch = source.pitch, toVolume = Convert.ToSingle (args["volume"]), toPitch = Convert.ToSingle (args["pitch"]);
			apply = p => {
				source.volume = volume + (toVolume - volume) * p;
				source.pitch = pitch + (toPitch - pitch) * p;
			};
			break;
		}
	}

	static float Ease (EaseType ease, float t) {
		const float c = 1.70158f, c2 = c * 1.525f, w = 2 * MathF.PI / 3;
		switch (ease) {
		case EaseType.easeInSine: return 1 - MathF.Cos (t * MathF.PI / 2);
		case EaseType.easeOutSine: return MathF.Sin (t * MathF.PI / 2);
		case EaseType.easeInBack: return t * t * ((c + 1) * t - c);
		case EaseType.easeOutBack: t -= 1; return t * t * ((c + 1) * t + c) + 1;
		case EaseType.easeInOutBack:
			t *= 2;
			if (t < 1)
				return t * t * ((c2 + 1) * t - c2) / 2;
			t -= 2;
			return (t * t * ((c2 + 1) * t + c2) + 2) / 2;
		case EaseType.easeOutExpo: return t >= 1 ? 1 : 1 - MathF.Pow (2, -10 * t);
		case EaseType.easeInElastic: return t <= 0 || t >= 1 ? t : -MathF.Pow (2, 10 * t - 10) * MathF.Sin ((t * 10 - 10.75f) * w);
		case EaseType.easeOutElastic: return t <= 0 || t >= 1 ? t : MathF.Pow (2, -10 * t) * MathF.Sin ((t * 10 - 0.75f) * w) + 1;
		default: return t;
		}
	}
}
