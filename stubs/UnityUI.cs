// Stand-in for the Unity engine's UnityEngine.Events, UnityEngine.UI and UnityEngine.SceneManagement:
// the events, widgets and scene loading that the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.Events {
	public delegate void UnityAction ();

	public abstract class UnityEventBase {
		internal abstract UnityEventBase Copy (Func<object, object> remap);
	}

	public class UnityEvent : UnityEventBase {
		List<UnityAction> m_Listeners = new List<UnityAction> ();
		public void AddListener (UnityAction call) { m_Listeners.Add (call); }
		public void RemoveAllListeners () { m_Listeners.Clear (); }
		public void Invoke () {
			foreach (UnityAction call in m_Listeners.ToArray ()) call ();
		}

		/// <summary>Listeners on objects inside an Instantiate copy are pointed at their copies.</summary>
		internal override UnityEventBase Copy (Func<object, object> remap) {
			UnityEvent copy = (UnityEvent)Activator.CreateInstance (GetType ());
			foreach (UnityAction call in m_Listeners) {
				object target = remap (call.Target);
				copy.m_Listeners.Add (target == call.Target ? call : (UnityAction)Delegate.CreateDelegate (typeof (UnityAction), target, call.Method));
			}
			return copy;
		}
	}
}

namespace UnityEngine.UI {
	public class Text : Behaviour {
		public string text = "";
	}

	public class Image : Behaviour {
		public Sprite sprite;
	}

	public class Button : Behaviour {
		public class ButtonClickedEvent : UnityEvent { }
		public bool interactable = true;
		public ButtonClickedEvent onClick = new ButtonClickedEvent ();
	}
}

namespace UnityEngine.SceneManagement {
	public struct Scene {
		public string name { get; internal set; }
	}

	/// <summary>A load takes effect at the end of the frame, from the builder registered under that name.</summary>
	public static class SceneManager {
		public static void LoadScene (string sceneName) { Host.s_PendingScene = sceneName; }
		public static Scene GetActiveScene () { return new Scene { name = Host.s_ActiveScene }; }
	}
}
