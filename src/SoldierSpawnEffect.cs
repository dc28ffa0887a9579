/*
 * The effect shown where a hero is placed: it plays for its duration, then calls back and removes
 * itself.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

public class SoldierSpawnEffect : MonoBehaviour {
	[SerializeField]
	private float m_Duration = 0.5f;

	public void showEffect (UnityAction callback) {
		StartCoroutine (coroutineShow (callback));
	}

	IEnumerator coroutineShow (UnityAction callback) {
		yield return new WaitForSeconds (m_Duration);
		callback ();
		DestroyObject (gameObject);
	}
}
