using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour {
	private static Loading s_Instance = null;

	[SerializeField]
	private CanvasGroupFadeEffect m_CanvasFadeEffect;

	public static void showLoading() {
		if (s_Instance != null) {
			DestroyObject(s_Instance.gameObject);
		}
		s_Instance = GameObject.Instantiate(Resources.Load<Loading>("Prefabs/Loading"));
	}
	
	public static void hideLoading() {
		if (s_Instance != null) {
			s_Instance.hide();
		} else {
			Debug.LogError("There is no loading instance!");
		}
	}
	
	void hide(bool instant = false) {
		if (instant) {
			m_CanvasFadeEffect.hideEffect();
			StartCoroutine(coroutineDestroy());
		} else {
			StartCoroutine(coroutineHide());
		}
	}

	IEnumerator coroutineHide() {
		yield return new WaitForSeconds(0.5f);
		m_CanvasFadeEffect.hideEffect();
		yield return coroutineDestroy();
	}
	
	IEnumerator coroutineDestroy() {
		yield return new WaitForSeconds(m_CanvasFadeEffect.Duration);
		DestroyObject(this.gameObject);
	}

#if UNITY_EDITOR
	void OnValidate() {
		m_CanvasFadeEffect = GetComponentInChildren<CanvasGroupFadeEffect>();
	}
#endif
}
