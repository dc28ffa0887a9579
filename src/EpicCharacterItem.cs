using UnityEngine;
using System.Collections;

public class ReadOnlyAttribute : PropertyAttribute {}

public class EpicCharacterItem : MonoBehaviour {
	const float FPS = 6f;

	[SerializeField]
	private UnityEngine.UI.Image m_CharacterIdleImage;
	[SerializeField]
	private UnityEngine.UI.Image m_CharacterAttImage;
	[SerializeField]
	private int m_SoliderID;
	[SerializeField]
	private System.Collections.Generic.List<Sprite> m_IdleSprites;
	[SerializeField]
	private System.Collections.Generic.List<Sprite> m_AttackSprites;
	
	private float m_Time = 0f;
	private SoldierInfoModel m_Model;

	public int SoldierID {
		get { return m_SoliderID;}
	}

	public SoldierInfoModel Model {
		get {
			return m_Model;
		}
	}

	public void updateData (SoldierInfoModel model) {
		m_Model = model;
		m_CharacterIdleImage.sprite = SoldierUtils.Instance.getSoldierSprite (model.ID);
	}

	void OnEnable () {
		StartCoroutine(coroutineAnimIdle());
	}

	IEnumerator coroutineAnimIdle () {
		enableAttack (false);
		for (int step = 0; step < 5; step++) {
			for (int i = 0; i < m_IdleSprites.Count; i++) {
				m_CharacterIdleImage.sprite = m_IdleSprites[i];
				yield return new WaitForSeconds(1f / FPS);
			}
		}
		yield return coroutineAnimAttack();
	}

	IEnumerator coroutineAnimAttack () {
		enableAttack (true);
		for (int i = 0; i < m_AttackSprites.Count; i++) {
			m_CharacterAttImage.sprite = m_AttackSprites[i];
			yield return new WaitForSeconds(1f / FPS);
		}
		StartCoroutine(coroutineAnimIdle());
	}

	void enableAttack (bool enabled) {
		m_CharacterIdleImage.gameObject.SetActive (!enabled);
		m_CharacterAttImage.gameObject.SetActive (enabled);
	}

	#region editor methods
#if UNITY_EDITOR
	void OnValidate () {
		Reset();
	}

	void Reset () {
		
	}
#endif
	#endregion
}
