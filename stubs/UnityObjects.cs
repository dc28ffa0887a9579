// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour,
// MonoBehaviour and Transform. Not the engine: a plain host that lets the game's scripts run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public enum HideFlags { None = 0, HideInHierarchy = 1 }

	public class Object {
		string m_Name;
		public HideFlags hideFlags;
		internal bool m_Destroyed;

		public virtual string name { get { return m_Name; } set { m_Name = value; } }

		public static bool operator == (Object a, Object b) {
			bool aNull = (object)a == null || a.m_Destroyed, bNull = (object)b == null || b.m_Destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals (a, b);
		}
		public static bool operator != (Object a, Object b) { return !(a == b); }
		public static implicit operator bool (Object o) { return o != null; }
		public override bool Equals (object o) { return ReferenceEquals (this, o) || (o == null && m_Destroyed); }
		public override int GetHashCode () { return base.GetHashCode (); }
		/// <summary>
		/// Gives only the name here, unlike Unity, whose ToString adds the object's type in
		/// parentheses after it.
		/// </summary>
		public override string ToString () { return name; }

		public static T Instantiate<T> (T original) where T : Object { return Instantiate (original, null, true); }
		public static T Instantiate<T> (T original, Transform parent) where T : Object { return Instantiate (original, parent, false); }
		public static T Instantiate<T> (T original, Transform parent, bool worldPositionStays) where T : Object {
			return (T)Host.Clone (original, parent, worldPositionStays);
		}
		public static void Destroy (Object obj, float t = 0f) { Host.Destroy (obj, t); }
		public static void DestroyObject (Object obj, float t = 0f) { Host.Destroy (obj, t); }
		public static void DontDestroyOnLoad (Object target) {
			Transform t = target is Component c ? c.transform : ((GameObject)target).transform;
			while (t.parent != null) t = t.parent;
			t.gameObject.m_Kept = true;
		}
		public static T FindObjectOfType<T> () where T : Object { return FindObjectsOfType<T> ().FirstOrDefault (); }
		public static T[] FindObjectsOfType<T> () where T : Object {
			if (typeof (T) == typeof (GameObject))
				return Host.s_Components.OfType<Transform> ().Select (t => t.gameObject).Where (g => g.activeInHierarchy).Cast<T> ().ToArray ();
			return Host.s_Components.OfType<T> ().Where (c => (c as Component).gameObject.activeInHierarchy).ToArray ();
		}
	}

	public sealed class GameObject : Object {
		internal List<Component> m_Components = new List<Component> ();
		internal bool m_ActiveSelf = true, m_Asset, m_Kept;

		public GameObject (string name = "GameObject", params Type[] components)
			: this (name, components.Contains (typeof (RectTransform)) ? typeof (RectTransform) : typeof (Transform), true) {
			foreach (Type type in components.Where (t => t != typeof (RectTransform))) AddComponent (type);
		}

		internal GameObject (string name, Type transformType, bool register) {
			this.name = name;
			m_Asset = Host.s_BuildingAsset > 0;
			Host.Attach (this, transformType, false);
			if (register && !m_Asset) Host.s_Roots.Add (this);
		}

		public Transform transform { get { return (Transform)m_Components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy {
			get { return m_ActiveSelf && !m_Asset && !m_Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value) {
			if (m_ActiveSelf == value) return;
			bool was = activeInHierarchy;
			m_ActiveSelf = value;
			if (was != activeInHierarchy) Host.Activate (this, !was);
		}

		public T AddComponent<T> () where T : Component { return (T)AddComponent (typeof (T)); }
		public Component AddComponent (Type type) { return Host.Attach (this, type, true); }
		public T GetComponent<T> () { return m_Components.OfType<T> ().FirstOrDefault (); }
		public T[] GetComponents<T> () { return m_Components.OfType<T> ().ToArray (); }
		public T GetComponentInChildren<T> (bool includeInactive = false) { return GetComponentsInChildren<T> (includeInactive).FirstOrDefault (); }
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) {
			List<T> found = new List<T> ();
			Host.Walk (this, g => includeInactive || g.activeInHierarchy, g => found.AddRange (g.m_Components.OfType<T> ()));
			return found.ToArray ();
		}
	}

	public class Component : Object {
		[NonSerialized] internal GameObject m_GameObject;
		[NonSerialized] internal bool m_Awoken, m_Live, m_Started;

		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public override string name { get { return m_GameObject.name; } set { m_GameObject.name = value; } }
		public T GetComponent<T> () { return m_GameObject.GetComponent<T> (); }
		public T GetComponentInChildren<T> (bool includeInactive = false) { return m_GameObject.GetComponentInChildren<T> (includeInactive); }
		public T[] GetComponentsInChildren<T> (bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T> (includeInactive); }
	}

	public class Behaviour : Component {
		bool m_Enabled = true;
		public bool enabled {
			get { return m_Enabled; }
			set {
				if (m_Enabled == value) return;
				m_Enabled = value;
				if (m_Awoken && m_GameObject.activeInHierarchy) Host.SetLive (this, value);
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine (IEnumerator routine) { return Host.StartCoroutine (this, routine); }
		public static void print (object message) { Debug.Log (message); }
	}

	public class Transform : Component {
		[NonSerialized] internal Transform m_Parent;
		[NonSerialized] internal List<Transform> m_Children = new List<Transform> ();
		Vector3 m_LocalPosition, m_LocalScale = Vector3.one, m_LocalEuler;

		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_LocalEuler; } set { m_LocalEuler = new Vector3 (wrap (value.x), wrap (value.y), wrap (value.z)); } }
		public Vector3 lossyScale { get { return m_Parent == null ? m_LocalScale : Vector3.Scale (m_Parent.lossyScale, m_LocalScale); } }
		public Vector3 position {
			// World position only adds the parents' positions and scales and ignores any parent
			// rotation, unlike Unity, which also rotates the local position by each parent's
			// rotation. The setter undoes the same sum.
			get { return m_Parent == null ? m_LocalPosition : m_Parent.position + Vector3.Scale (m_Parent.lossyScale, m_LocalPosition); }
			set { m_LocalPosition = m_Parent == null ? value : Vector3.Unscale (value - m_Parent.position, m_Parent.lossyScale); }
		}
		public Transform parent { get { return m_Parent; } set { SetParent (value); } }

		public void SetParent (Transform parent, bool worldPositionStays = true) {
			Vector3 world = position;
			if (m_Parent != null) m_Parent.m_Children.Remove (this); else Host.s_Roots.Remove (gameObject);
			m_Parent = parent;
			if (parent != null) parent.m_Children.Add (this); else if (!gameObject.m_Asset) Host.s_Roots.Add (gameObject);
			if (worldPositionStays) position = world;
		}

		public Transform Find (string path) {
			Transform t = this;
			foreach (string part in path.Split ('/')) {
				t = t.m_Children.FirstOrDefault (c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		/// <summary>
		/// Adds axis times angle to the stored Euler angles, unlike Unity, which applies a rotation
		/// about the axis in local space. The two agree for a turn about z while x and y stay zero.
		/// </summary>
		public void Rotate (Vector3 axis, float angle) { localEulerAngles = m_LocalEuler + axis * angle; }

		static float wrap (float angle) { return ((angle % 360f) + 360f) % 360f; }
	}

	public class RectTransform : Transform { }

	public class Coroutine {
		internal MonoBehaviour m_Owner;
		internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator> ();
		internal int m_Frame;
		internal float m_Until;
	}

	public class WaitForSeconds {
		internal float m_Seconds;
		public WaitForSeconds (float seconds) { m_Seconds = seconds; }
	}
}
