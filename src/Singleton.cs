using UnityEngine;

namespace external {
	/// <summary>
	/// One live instance of T: the one in the scene, or a new one on its own object that is kept
	/// across scene loads.
	/// </summary>
	public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {
		private static T s_Instance;

		public static T getInstance () {
			if (s_Instance == null) {
				s_Instance = FindObjectOfType<T> ();
			}
			if (s_Instance == null) {
				GameObject go = new GameObject (typeof(T).Name);
				DontDestroyOnLoad (go);
				s_Instance = go.AddComponent<T> ();
			}
			return s_Instance;
		}
	}
}
