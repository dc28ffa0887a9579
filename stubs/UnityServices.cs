// Stand-in for the Unity engine (UnityEngine): time, log, saved prefs, resources, input, camera,
// physics ray casts, renderers, sound and the attributes that the game's scripts use.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class SerializeField : Attribute { }
	public class PropertyAttribute : Attribute { }
	public class HeaderAttribute : PropertyAttribute { public HeaderAttribute (string header) { } }
	public class ExecuteInEditMode : Attribute { }
	public class RequireComponent : Attribute { public RequireComponent (Type type) { } }

	public static class Time {
		public static float timeScale = 1f;
		public static float deltaTime { get { return Host.Step * timeScale; } }
		public static float time { get; internal set; }
	}

	public static class Debug {
		public static void Log (object message) { Host.Print (message + ""); }
		public static void LogWarning (object message) { Host.Print ("Warning: " + message); }
		public static void LogError (object message) { Host.Print ("Error: " + message); }
	}

	/// <summary>Kept in a file: in the working folder, or where the host-only FilePath points.</summary>
	public static class PlayerPrefs {
		static string s_FilePath = "playerprefs.txt";
		internal static Dictionary<string, int> s_Values;

		public static string FilePath {
			get { return s_FilePath; }
			set { s_FilePath = value; s_Values = null; }
		}

		static Dictionary<string, int> Values {
			get {
				if (s_Values == null) {
					s_Values = new Dictionary<string, int> ();
					if (File.Exists (s_FilePath))
						foreach (string[] kv in File.ReadAllLines (s_FilePath).Select (l => l.Split ('=')).Where (kv => kv.Length == 2))
							s_Values[kv[0]] = int.Parse (kv[1]);
				}
				return s_Values;
			}
		}

		public static int GetInt (string key, int defaultValue = 0) { return Values.TryGetValue (key, out int v) ? v : defaultValue; }
		public static void SetInt (string key, int value) { Values[key] = value; }
		public static void Save () { File.WriteAllLines (s_FilePath, Values.Select (kv => kv.Key + "=" + kv.Value)); }
	}

	/// <summary>A path Folder/Name is built once by the game's static Folder.Name(); sounds and sprites are blank art.</summary>
	public static class Resources {
		internal static Dictionary<string, Object> s_Cache = new Dictionary<string, Object> ();

		public static T Load<T> (string path) where T : Object {
			string name = path.Substring (path.LastIndexOf ('/') + 1);
			if (!s_Cache.TryGetValue (path, out Object asset)) {
				asset = typeof (T) == typeof (Sprite) ? new Sprite (name) : typeof (T) == typeof (AudioClip) ? new AudioClip { name = name } : Build (path, name);
				s_Cache[path] = asset;
			}
			return asset is GameObject go && typeof (Component).IsAssignableFrom (typeof (T)) ? go.GetComponent<T> () : asset as T;
		}

		static Object Build (string path, string name) {
			string folder = path.Substring (0, Math.Max (0, path.LastIndexOf ('/')));
			MethodInfo builder = AppDomain.CurrentDomain.GetAssemblies ()
				.Select (a => a.GetType (folder)).Where (t => t != null)
				.Select (t => t.GetMethod (name, BindingFlags.Public | BindingFlags.Static, null, Type.EmptyTypes, null))
				.FirstOrDefault (m => m != null && m.ReturnType == typeof (GameObject));
			if (builder == null) return null;
			Host.s_BuildingAsset++;
			try {
				GameObject prefab = (GameObject)builder.Invoke (null, null);
				prefab.name = name;
				return prefab;
			} finally {
				Host.s_BuildingAsset--;
			}
		}
	}

	public static class Input {
		internal static bool s_Down, s_Up;
		internal static Vector3 s_Position;
		public static Vector3 mousePosition { get { return s_Position; } }
		/// <summary>
		/// Any button other than 0 reads as not pressed, unlike Unity, which also reports the right
		/// and middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown (int button) { return button == 0 && s_Down; }
		public static bool GetMouseButtonUp (int button) { return button == 0 && s_Up; }
	}

	/// <summary>Orthographic, one world unit per screen unit, looking along +z.</summary>
	public class Camera : Behaviour {
		/// <summary>
		/// Returns the first active Camera found, with no tag check, unlike Unity, which picks an
		/// enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return Object.FindObjectOfType<Camera> (); } }
		public Ray ScreenPointToRay (Vector3 position) {
			return new Ray (transform.position + new Vector3 (position.x, position.y, 0f), Vector3.forward);
		}
	}

	public class Collider : Behaviour { }

	public class BoxCollider : Collider {
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public static class Physics {
		/// <summary>
		/// Only enabled BoxColliders are tested, as unrotated boxes, and the ray always runs along
		/// +z from its origin whatever its direction. Unity instead casts along the ray's direction
		/// against colliders of any shape. The nearest front face wins.
		/// </summary>
		public static bool Raycast (Ray ray, out RaycastHit hit) {
			hit = new RaycastHit { distance = float.MaxValue };
			foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider> ().Where (b => b.enabled)) {
				Vector3 c = box.transform.position + Vector3.Scale (box.center, box.transform.lossyScale);
				Vector3 half = Vector3.Scale (box.size, box.transform.lossyScale) * 0.5f;
				float front = c.z - Mathf.Abs (half.z);
				if (Mathf.Abs (ray.origin.x - c.x) <= Mathf.Abs (half.x) && Mathf.Abs (ray.origin.y - c.y) <= Mathf.Abs (half.y)
					&& front >= ray.origin.z && front - ray.origin.z < hit.distance)
					hit = new RaycastHit { point = new Vector3 (ray.origin.x, ray.origin.y, front), distance = front - ray.origin.z, collider = box };
			}
			return hit.collider != null;
		}
	}

	/// <summary>Blank art: a name and a size in world units.</summary>
	public class Sprite : Object {
		public Bounds bounds { get; private set; }
		internal Sprite (string name, float width = 1f, float height = 1f) {
			this.name = name;
			bounds = new Bounds (Vector3.zero, new Vector3 (width, height, 0f));
		}
	}

	public class Renderer : Behaviour {
		int m_SortingOrder;
		/// <summary>As in the engine, held in 16 bits: larger values clamp.</summary>
		public int sortingOrder {
			get { return m_SortingOrder; }
			set { m_SortingOrder = System.Math.Clamp (value, short.MinValue, short.MaxValue); }
		}
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
		public bool flipX;
		public Bounds bounds {
			get { return new Bounds (transform.position, sprite == null ? Vector3.zero : Vector3.Scale (sprite.bounds.size, transform.lossyScale)); }
		}
	}

	public class AudioClip : Object { }

	/// <summary>Plays by printing the sound's name.</summary>
	public class AudioSource : Behaviour {
		public AudioClip clip;
		public float volume = 1f;
		public void Play () { PlayOneShot (clip); }
		public void PlayOneShot (AudioClip clip) {
			if (clip != null && volume > 0f) Host.Print ("(sound " + clip.name + ")");
		}
	}

	public class CanvasGroup : Behaviour {
		public float alpha = 1f;
	}
}
