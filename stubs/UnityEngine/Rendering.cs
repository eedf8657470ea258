// Stand-in for the Unity engine (written for this project, not the engine's code): a perspective camera with
// screen rays, visibility (OnBecameInvisible) and image effects (OnRenderImage); renderers, materials, text and
// sound, all plain holders: nothing is drawn or heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Camera : Behaviour {
		public float fieldOfView = 60;
		// The image of the last frame, after the camera's image effects.
		public RenderTexture activeTexture;
		public static Camera main => Engine.Live ().Where (g => g.tag == "MainCamera").Select (g => g.GetComponent<Camera> ()).FirstOrDefault (c => c != null && c.enabled);
		float Tan => System.MathF.Tan (fieldOfView * System.MathF.PI / 360);
		static float Aspect => (float)Screen.width / Screen.height;

		public Ray ScreenPointToRay (Vector3 p) => new Ray (transform.position,
			transform.rotation * new Vector3 ((p.x / Screen.width * 2 - 1) * Tan * Aspect, (p.y / Screen.height * 2 - 1) * Tan, 1));
		public Vector3 WorldToScreenPoint (Vector3 p) {
			var l = Quaternion.Inverse (transform.rotation) * (p - transform.position);
			return new Vector3 ((l.x / (l.z * Tan * Aspect) + 1) / 2 * Screen.width, (l.y / (l.z * Tan) + 1) / 2 * Screen.height, l.z);
		}
		// A box of the object's scale is seen unless all its corners lie outside one side of the view.
		internal bool Sees (Transform t) {
			var inverse = Quaternion.Inverse (transform.rotation);
			var s = t.localScale / 2;
			var corners = new[] { -1, 1 }.SelectMany (x => new[] { -1, 1 }.SelectMany (y => new[] { -1, 1 }.Select (z =>
				inverse * (t.position + new Vector3 (s.x * x, s.y * y, s.z * z) - transform.position)))).ToList ();
			float h = Tan, w = Tan * Aspect;
			return corners.Any (l => l.z > 0.3f) && corners.Any (l => l.x < l.z * w) && corners.Any (l => l.x > -l.z * w)
				&& corners.Any (l => l.y < l.z * h) && corners.Any (l => l.y > -l.z * h);
		}

		internal static void RenderAll () {
			var eye = main;
			foreach (var r in Engine.Live ().SelectMany (g => g.GetComponents<Renderer> ())) {
				bool seen = r.enabled && eye != null && eye.Sees (r.transform);
				// Only going out of view sends a message; Unity also sends OnBecameVisible when a
				// renderer comes into view, which this stub never does.
				if (r.visible && !seen)
					r.gameObject.SendMessage ("OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
				r.visible = seen;
			}
			foreach (var c in Engine.Live ().SelectMany (g => g.GetComponents<Camera> ()).Where (c => c.enabled)) {
				var image = new RenderTexture ();
				foreach (var b in c.GetComponents<MonoBehaviour> ().Where (b => b.enabled)) {
					var next = new RenderTexture ();
					if (Engine.Send (b, "OnRenderImage", new object[] { image, next }))
						image = next;
				}
				c.activeTexture = image;
			}
		}
	}

	public class Renderer : Component {
		public bool enabled = true;
		public Material[] sharedMaterials = { new Material ((Shader)null) };
		bool own;
		internal bool visible;
		// The renderer's own copies, made on first use.
		public Material[] materials {
			get {
				if (!own)
					sharedMaterials = sharedMaterials.Select (m => new Material (m)).ToArray ();
				own = true;
				return sharedMaterials;
			}
		}
		public Material material {
			get => materials[0];
			set { sharedMaterials[0] = value; own = false; }
		}
	}

	public class Shader : Object {
		/// <summary>
		/// Any name gives a new shader here; Unity's Shader.Find gives null for a shader it cannot
		/// find.
		/// </summary>
		public static Shader Find (string name) => new Shader { name = name };
	}
	public class Texture : Object { }
	// The materials this image was passed through.
	public class RenderTexture : Texture {
		public readonly List<Material> passes = new List<Material> ();
	}

	public struct Vector4 {
		public float x, y, z, w;
		public Vector4 (float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
	}

	public class Material : Object {
		public Shader shader;
		public Texture mainTexture;
		public Color color = Color.white;
		readonly Dictionary<string, object> properties = new Dictionary<string, object> ();
		public Material (Shader shader) { this.shader = shader; name = shader?.name; }
		public Material (Material source) {
			shader = source.shader;
			mainTexture = source.mainTexture;
			color = source.color;
			properties = new Dictionary<string, object> (source.properties);
			name = source.name + " (Instance)";
		}
		public void SetFloat (string name, float value) => properties[name] = value;
		public float GetFloat (string name) => properties.TryGetValue (name, out var v) ? (float)v : 0;
		public void SetVector (string name, Vector4 value) => properties[name] = value;
		public Vector4 GetVector (string name) => properties.TryGetValue (name, out var v) ? (Vector4)v : default;
		public void SetTextureOffset (string name, Vector2 value) => properties[name + "_ST"] = value;
		public Vector2 GetTextureOffset (string name) => properties.TryGetValue (name + "_ST", out var v) ? (Vector2)v : default;
	}

	public static class Graphics {
		public static void Blit (RenderTexture source, RenderTexture dest, Material mat) {
			dest.passes.AddRange (source.passes);
			dest.passes.Add (mat);
		}
	}

	public class TextMesh : Component {
		public string text = "";
	}

	public class AudioClip : Object {
		public AudioClip (string name) { this.name = name; }
	}
	public class AudioSource : Component {
		public AudioClip clip;
		public bool loop, playOnAwake = true;
		public float volume = 1, pitch = 1;
		public bool isPlaying { get; private set; }
		public void Play () => isPlaying = clip != null;
		public void PlayOneShot (AudioClip shot) => isPlaying |= shot != null;
		public void Stop () => isPlaying = false;
	}
}
