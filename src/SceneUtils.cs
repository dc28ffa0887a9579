/*
 * Loads a scene after a delay, remembering the scene that is left.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using System.Collections;

public class SceneUtils : MonoBehaviour {
	public static string LastSceneName { get; private set; }

	public static void loadScene (string sceneName, float delay = 0f, UnityAction callback = null) {
		// Each call makes its own carrier that is kept across loads, so the coroutine outlives the
		// scene it replaces; the carrier is destroyed once the coroutine ends.
		GameObject go = new GameObject ("SceneUtils");
		DontDestroyOnLoad (go);
		go.AddComponent<SceneUtils> ().StartCoroutine (coroutineLoad (go, sceneName, delay, callback));
	}

	static IEnumerator coroutineLoad (GameObject go, string sceneName, float delay, UnityAction callback) {
		yield return new WaitForSeconds (delay);
		// Read before the load, so it names the scene being left.
		LastSceneName = SceneManager.GetActiveScene ().name;
		SceneManager.LoadScene (sceneName);
		if (callback != null) {
			callback ();
		}
		DestroyObject (go);
	}
}
