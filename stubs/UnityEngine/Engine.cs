// Stand-in for the Unity engine (written for this project, not the engine's code): the player loop that runs
// frames of 1/60 s, loads scenes by name, clones objects and sends the lifecycle messages; time, input, the
// screen, saved settings and the log.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		class Routine { public MonoBehaviour owner; public IEnumerator steps; public float wake; public int frame; }
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)> ();
		static readonly List<GameObject> objects = new List<GameObject> ();
		static readonly List<(float at, MonoBehaviour owner, Action act)> timers = new List<(float, MonoBehaviour, Action)> ();
		static readonly List<(float at, Object obj)> doomed = new List<(float, Object)> ();
		static readonly List<Routine> routines = new List<Routine> ();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]> ();
		static bool building;
		static int frame, pendingScene = -1;
		internal static int sceneIndex = -1;
		internal static string sceneName = "";
		public static bool quit;

		public static void Reset () {
			objects.Clear (); scenes.Clear (); timers.Clear (); doomed.Clear (); routines.Clear ();
			sceneIndex = pendingScene = -1;
			sceneName = "";
			quit = false;
			Time.Reset (); Input.Reset (); Screen.SetResolution (640, 1136, false); PlayerPrefs.Reload ();
			// Each Reset reseeds Random with 1 and sets a 640 by 1136 screen, so runs repeat
			// exactly. Unity seeds its generator differently at each start and takes the screen
			// size from the device.
			Random.InitState (1);
		}
		public static void AddScene (string name, Action build) => scenes.Add ((name, build));
		// Objects that a scene hands to the code to clone live outside the scene.
		public static void Prefab (GameObject go) {
			foreach (var g in go.Subtree ()) {
				g.prefab = true;
				objects.Remove (g);
			}
		}

		internal static void Join (GameObject go) => objects.Add (go);
		internal static IEnumerable<GameObject> Live () => objects.Where (g => g.activeInHierarchy).ToList ();
		internal static bool InScene (GameObject g) => !building && !g.prefab && !g.destroyed;
		internal static bool Running (GameObject g) => InScene (g) && g.activeInHierarchy;
		internal static int SceneIndex (string name) => scenes.FindIndex (s => s.name == name);
		internal static void Load (int index) {
			if (index < 0 || index >= scenes.Count)
				throw new UnityException ("Scene " + index + " couldn't be loaded because it has not been added to the build settings");
			pendingScene = index;
		}

		public static void Frame () {
			frame++;
			Time.Advance ();
			foreach (var b in Behaviours ())
				if (!b.started && b.enabled && Running (b.gameObject)) {
					b.started = true;
					Send (b, "Start");
				}
			Broadcast ("Update");
			foreach (var t in timers.Where (t => t.at <= Time.time).OrderBy (t => t.at).ToList ()) {
				timers.Remove (t);
				if (t.owner)
					t.act ();
			}
			foreach (var r in routines.ToList ())
				if (!r.owner)
					routines.Remove (r);
				else if (r.frame < frame && r.wake <= Time.time && r.owner.gameObject.activeInHierarchy && !Step (r))
					routines.Remove (r);
			Broadcast ("LateUpdate");
			// Physics.Step runs once per frame here, after LateUpdate; Unity runs its fixed-step
			// physics before Update.
			Physics.Step ();
			Camera.RenderAll ();
			// Destruction finishes only after the cameras have rendered this frame; Unity
			// completes it before rendering.
			foreach (var d in doomed.Where (d => d.at <= Time.time).ToList ()) {
				doomed.Remove (d);
				DestroyNow (d.obj);
			}
			Input.EndFrame ();
			if (pendingScene >= 0)
				LoadScene ();
		}
		static List<MonoBehaviour> Behaviours () => objects.SelectMany (g => g.components.OfType<MonoBehaviour> ()).ToList ();
		internal static void Broadcast (string message) {
			foreach (var b in Behaviours ())
				if (b.started && b.enabled && Running (b.gameObject))
					Send (b, message);
		}

		static void LoadScene () {
			var kept = objects.Where (g => g.keep).SelectMany (g => g.Subtree ()).ToList ();
			foreach (var g in objects.Except (kept).ToList ())
				DestroyNow (g);
			timers.RemoveAll (t => !t.owner);
			(sceneIndex, pendingScene) = (pendingScene, -1);
			sceneName = scenes[sceneIndex].name;
			Time.timeSinceLevelLoad = 0;
			building = true;
			try {
				scenes[sceneIndex].build ();
			} finally {
				building = false;
			}
			foreach (var b in Behaviours ().Where (b => !kept.Contains (b.gameObject) && b.enabled && Running (b.gameObject)))
				Toggle (b, true);
		}

		// Copies the object with its children and components: public fields are copied, and references into the
		// copied hierarchy point at the copy's parts. The copy is enabled at once.
		internal static GameObject Clone (GameObject original) {
			var map = new Dictionary<Object, Object> ();
			var root = Copy (original, null, map);
			root.name = original.name + "(Clone)";
			root.transform.localPosition = original.transform.position;
			foreach (var pair in map.Where (p => p.Key is Component && !(p.Key is Transform))) {
				// Only public instance fields are copied, so private fields, [SerializeField] ones
				// included, keep their defaults in the clone. Unity copies every serialized field.
				foreach (var f in pair.Key.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance))
					f.SetValue (pair.Value, Remap (f.GetValue (pair.Key), map));
				if (pair.Key is Behaviour b)
					((Behaviour)pair.Value).enabled = b.enabled;
			}
			foreach (var g in root.Subtree ())
				g.prefab = false;
			foreach (var b in root.GetComponentsInChildren<Behaviour> ().Where (b => b.enabled && Running (b.gameObject)))
				Toggle (b, true);
			return root;
		}
		static GameObject Copy (GameObject original, Transform parent, Dictionary<Object, Object> map) {
			var g = new GameObject (original.name) { tag = original.tag, active = original.active, prefab = true };
			var from = original.transform;
			g.transform.parent = parent;
			g.transform.localPosition = from.localPosition;
			g.transform.rotation = from.rotation;
			g.transform.localScale = from.localScale;
			map[original] = g;
			map[from] = g.transform;
			foreach (var c in original.components.Skip (1))
				map[c] = g.AddComponent (c.GetType ());
			foreach (var child in from.children.ToList ())
				Copy (child.gameObject, g.transform, map);
			return g;
		}
		static object Remap (object value, Dictionary<Object, Object> map) {
			if (value is Object o && map.TryGetValue (o, out var copy))
				return copy;
			if (!(value is Array array))
				return value;
			var result = (Array)array.Clone ();
			for (int i = 0; i < array.Length; i++)
				result.SetValue (Remap (array.GetValue (i), map), i);
			return result;
		}

		internal static void Destroy (Object obj, float t) => doomed.Add ((Time.time + t, obj));
		static void DestroyNow (Object obj) {
			if (!obj)
				return;
			if (obj is Component c) {
				c.gameObject.components.Remove (c);
				if (c is Behaviour b && b.enabled && Running (c.gameObject))
					Toggle (b, false);
			}
			var gone = (obj as GameObject)?.Subtree ().ToList ();
			foreach (var g in gone ?? new List<GameObject> ()) {
				objects.Remove (g);
				StopRoutines (g);
				foreach (var part in g.components)
					part.destroyed = true;
				g.destroyed = true;
			}
			if (gone != null)
				((GameObject)obj).transform.parent = null;
			obj.destroyed = true;
		}

		internal static void Toggle (Behaviour b, bool on) {
			if (b is MonoBehaviour m)
				Send (m, on ? "OnEnable" : "OnDisable");
		}
		internal static void StopRoutines (GameObject g) => routines.RemoveAll (r => r.owner.gameObject == g);

		// Calls a method by name, of any access, that takes the given argument(s) or none; an IEnumerator method
		// runs as a coroutine. A script's exception is printed and play goes on.
		internal static bool Send (MonoBehaviour b, string name, object[] args = null) {
			if (!methods.TryGetValue ((b.GetType (), name), out var found)) {
				var all = new List<MethodInfo> ();
				for (var t = b.GetType (); t != typeof (MonoBehaviour); t = t.BaseType)
					all.AddRange (t.GetMethods (BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where (m => m.Name == name));
				methods[(b.GetType (), name)] = found = all.ToArray ();
			}
			var method = found.FirstOrDefault (m => m.GetParameters ().Length == (args?.Length ?? 0)) ?? found.FirstOrDefault (m => m.GetParameters ().Length == 0);
			if (method == null)
				return false;
			try {
				if (method.Invoke (b, method.GetParameters ().Length == 0 ? null : args) is IEnumerator steps)
					Run (b, steps);
			} catch (TargetInvocationException e) {
				Console.WriteLine (e.InnerException);
			}
			return true;
		}
		internal static void After (float t, MonoBehaviour owner, Action act) => timers.Add ((Time.time + t, owner, act));
		internal static void Run (MonoBehaviour owner, IEnumerator steps) {
			var r = new Routine { owner = owner, steps = steps };
			if (Step (r))
				routines.Add (r);
		}
		static bool Step (Routine r) {
			try {
				if (!r.steps.MoveNext ())
					return false;
			} catch (Exception e) {
				Console.WriteLine (e);
				return false;
			}
			r.frame = frame;
			// Only WaitForSeconds sets a wake time. Any other yielded value resumes the routine on
			// the next frame, whereas Unity waits on yield instructions such as WaitForEndOfFrame.
			r.wake = r.steps.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
			return true;
		}
	}

	public class UnityException : Exception {
		public UnityException (string message) : base (message) { }
	}

	public static class Application {
		/// <summary>
		/// This is always true here; in a Unity player build it is false.
		/// </summary>
		public static bool isEditor => true;
		public static string loadedLevelName => Engine.sceneName;
		public static int loadedLevel => Engine.sceneIndex;
		public static void LoadLevel (string name) => Engine.Load (Engine.SceneIndex (name));
		public static void LoadLevel (int index) => Engine.Load (index);
		public static void LoadLevelAsync (string name) => LoadLevel (name);
		public static void OpenURL (string url) => Console.WriteLine ("OpenURL " + url);
		/// <summary>
		/// Here Quit sends OnApplicationQuit and ends the host loop even though isEditor is true;
		/// Unity ignores Quit in the editor.
		/// </summary>
		public static void Quit () {
			Engine.Broadcast ("OnApplicationQuit");
			Engine.quit = true;
		}
	}

	public static class Time {
		public static float timeScale = 1;
		public const float fixedDeltaTime = 0.02f;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime => 1 / 60f;
		public static float time { get; private set; }
		public static float timeSinceLevelLoad { get; internal set; }
		internal static void Advance () {
			// Every frame counts as exactly 1/60 s, so deltaTime is timeScale / 60; Unity measures
			// the real frame time.
			deltaTime = timeScale / 60f;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
		}
		internal static void Reset () { timeScale = 1; time = timeSinceLevelLoad = deltaTime = 0; }
	}

	public enum KeyCode { None, Mouse0, Escape, Space, Return, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z }

	public static class Input {
		public static Vector3 mousePosition;
		public static int touchCount;
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode> (), down = new HashSet<KeyCode> (), up = new HashSet<KeyCode> ();
		public static bool GetKeyDown (KeyCode key) => down.Contains (key);
		public static bool GetKeyUp (KeyCode key) => up.Contains (key);
		public static void Press (KeyCode key) { if (held.Add (key)) down.Add (key); }
		public static void Release (KeyCode key) { if (held.Remove (key)) up.Add (key); }
		internal static void EndFrame () { down.Clear (); up.Clear (); }
		internal static void Reset () { EndFrame (); held.Clear (); touchCount = 0; mousePosition = Vector3.zero; }
	}

	public static class Screen {
		public static int width { get; private set; }
		public static int height { get; private set; }
		public static void SetResolution (int width, int height, bool fullscreen) => (Screen.width, Screen.height) = (width, height);
	}

	// Saved in a small file in the working folder.
	public static class PlayerPrefs {
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, int> values;
		static Dictionary<string, int> All => values = values ?? (File.Exists (file)
			? File.ReadAllLines (file).Select (l => l.Split ('\t')).ToDictionary (p => p[0], p => int.Parse (p[1]))
			: new Dictionary<string, int> ());
		public static int GetInt (string key, int defaultValue = 0) => All.TryGetValue (key, out var v) ? v : defaultValue;
		public static void SetInt (string key, int value) {
			All[key] = value;
			File.WriteAllLines (file, All.Select (p => p.Key + "\t" + p.Value));
		}
		public static void DeleteAll () {
			values = new Dictionary<string, int> ();
			File.Delete (file);
		}
		internal static void Reload () => values = null;
	}

	public static class Debug {
		public static void Log (object message) => Console.WriteLine (message);
		/// <summary>
		/// This draws nothing; Unity shows the line in the Scene view.
		/// </summary>
		public static void DrawLine (Vector3 start, Vector3 end) { }
	}
}
