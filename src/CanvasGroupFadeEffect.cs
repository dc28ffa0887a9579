/*
 * Fades the serialized canvas group to fully transparent over Duration seconds, 0.3 unless set,
 * with a DOTween tween.
 */
using UnityEngine;
using DG.Tweening;

public class CanvasGroupFadeEffect : MonoBehaviour {
	[SerializeField]
	private CanvasGroup m_CanvasGroup;

	[SerializeField]
	private float m_Duration = 0.3f;

	public float Duration {
		get { return m_Duration; }
	}

	public void hideEffect () {
		m_CanvasGroup.DOFade (0f, m_Duration);
	}
}
