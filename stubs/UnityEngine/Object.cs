// Stand-in for the Unity engine (written for this project, not the engine's code): objects, components,
// behaviours and the messages the engine sends to them by name.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object {
		string ownName;
		internal bool destroyed;
		public virtual string name { get => ownName; set => ownName = value; }

		// As in the engine, a destroyed object counts as null.
		public static implicit operator bool (Object o) => !ReferenceEquals (o, null) && !o.destroyed;
		public static bool operator == (Object a, Object b) { bool x = a, y = b; return x && y ? ReferenceEquals (a, b) : x == y; }
		public static bool operator != (Object a, Object b) => !(a == b);
		public override bool Equals (object o) => ReferenceEquals (this, o);
		public override int GetHashCode () => base.GetHashCode ();

		/// <summary>
		/// Only GameObjects can be cloned here, and passing a component fails the cast. Unity
		/// instead clones the component's GameObject and returns the copy's matching component.
		/// </summary>
		public static T Instantiate<T> (T original) where T : Object => (T)(Object)Engine.Clone ((GameObject)(Object)original);
		public static T Instantiate<T> (T original, Vector3 position, Quaternion rotation) where T : Object {
			var clone = Engine.Clone ((GameObject)(Object)original);
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return (T)(Object)clone;
		}
		public static void Destroy (Object obj, float t = 0) => Engine.Destroy (obj, t);
		public static void DontDestroyOnLoad (Object obj) => ((obj as Component)?.gameObject ?? (GameObject)obj).keep = true;
		public static T[] FindObjectsOfType<T> () where T : Component => Engine.Live ().SelectMany (g => g.GetComponents<T> ()).ToArray ();
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component> ();
		internal bool active = true, prefab, keep;
		public string tag = "Untagged";

		public GameObject (string name = "GameObject") {
			this.name = name;
			AddComponent<Transform> ();
			Engine.Join (this);
		}
		public Transform transform => (Transform)components[0];
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive (bool value) {
			if (active == value)
				return;
			var before = Subtree ().Where (g => g.activeInHierarchy).ToList ();
			active = value;
			if (!Engine.InScene (this))
				return;
			foreach (var g in value ? Subtree ().Where (g => g.activeInHierarchy).ToList () : before) {
				foreach (var b in g.components.OfType<Behaviour> ().Where (b => b.enabled).ToList ())
					Engine.Toggle (b, value);
				if (!value)
					Engine.StopRoutines (g);
			}
		}
		internal IEnumerable<GameObject> Subtree () => transform.children.SelectMany (c => c.gameObject.Subtree ()).Prepend (this);

		public T AddComponent<T> () where T : Component => (T)AddComponent (typeof (T));
		public Component AddComponent (Type type) {
			// Only OnEnable follows, and only while the object runs in a scene. Awake is never
			// sent here, whereas Unity calls Awake on each new component.
			var c = (Component)Activator.CreateInstance (type, true);
			c.gameObject = this;
			components.Add (c);
			if (c is Behaviour b && Engine.Running (this))
				Engine.Toggle (b, true);
			return c;
		}
		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
		public T[] GetComponents<T> () => components.OfType<T> ().ToArray ();
		/// <summary>
		/// Inactive children are included here; Unity's GetComponentsInChildren skips them unless
		/// includeInactive is passed.
		/// </summary>
		public T[] GetComponentsInChildren<T> () => Subtree ().SelectMany (g => g.components.OfType<T> ()).ToArray ();

		public void SendMessage (string method, SendMessageOptions options) => SendMessage (method, null, options);
		public void SendMessage (string method, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) {
			bool received = false;
			foreach (var b in components.OfType<MonoBehaviour> ().ToList ())
				received |= Engine.Send (b, method, value == null ? null : new[] { value });
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.Log ("SendMessage " + method + " has no receiver on " + name);
		}

		public static GameObject Find (string name) => Engine.Live ().FirstOrDefault (g => g.name == name);
		public static GameObject FindGameObjectWithTag (string tag) => FindGameObjectsWithTag (tag).FirstOrDefault ();
		public static GameObject[] FindGameObjectsWithTag (string tag) => Engine.Live ().Where (g => g.tag == tag).ToArray ();
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
		public T[] GetComponents<T> () => gameObject.GetComponents<T> ();
		public T[] GetComponentsInChildren<T> () => gameObject.GetComponentsInChildren<T> ();
		public void SendMessage (string method, SendMessageOptions options) => gameObject.SendMessage (method, options);
	}

	public class Transform : Component {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform> ();
		public Vector3 localPosition;
		public Quaternion rotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		// Children keep their local position when the parent changes; a child's world position is its parent's plus its own.
		public Transform parent {
			get => parentTransform;
			set {
				parentTransform?.children.Remove (this);
				parentTransform = value;
				value?.children.Add (this);
			}
		}
		/// <summary>
		/// The world position ignores the parent's rotation and scale, and rotation is not passed
		/// down to children either; in Unity both carry down to children.
		/// </summary>
		public Vector3 position {
			get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
			set => localPosition = parentTransform == null ? value : value - parentTransform.position;
		}
		public Vector3 forward => rotation * Vector3.forward;
		public void Translate (float x, float y, float z) => position += rotation * new Vector3 (x, y, z);
		public void Rotate (float x, float y, float z) => rotation = rotation * Quaternion.Euler (x, y, z);
	}

	public class Behaviour : Component {
		bool on = true;
		public bool enabled {
			get => on;
			set {
				if (on == value)
					return;
				on = value;
				if (Engine.Running (gameObject))
					Engine.Toggle (this, value);
			}
		}
	}

	public class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds (float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;
		public void Invoke (string method, float time) => Engine.After (time, this, () => Engine.Send (this, method));
		public void StartCoroutine (string method) => Engine.Send (this, method);
	}

	[AttributeUsage (AttributeTargets.Class)] public class ExecuteInEditMode : Attribute { }
	[AttributeUsage (AttributeTargets.Class)] public class AddComponentMenu : Attribute { public AddComponentMenu (string menuName) { } }
}
