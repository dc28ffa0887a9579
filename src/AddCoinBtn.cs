/*
 * Rewarded-video button that raises the level's meat cap. A click requests an AddMeat video, and
 * OnReward adds m_valueAdd to GameLevelBase.MaxMeat. Disable swaps this button for the sibling
 * AddCoinIAPBtn, and Reset brings it back.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using external;

/// <summary>
/// Add max meat to World base
/// </summary>
public class AddCoinBtn : RewardReceiver {

	[SerializeField]
	private Button m_Btn;

	[SerializeField]
	private Text m_Text;
	
	[SerializeField]
	private int m_valueAdd = 50;

	protected override void Start() {
		base.Start ();
		m_RewardType = RewardType.AddMeat;

		// Clearing the listeners first leaves OnBtn as the only click handler.
		m_Btn.onClick.RemoveAllListeners ();
		m_Btn.onClick.AddListener (OnBtn);

		m_Text.text = "+" + m_valueAdd;
	}

	private void OnValidate() {
		m_Btn = GetComponent<Button> ();
		m_Text = GetComponentInChildren<Text> ();
	}

	private void OnBtn() {
		if (m_HasReward) {
			return;
		}
		if (Singleton<RewardController>.getInstance().CanShowVideoReward ()) {
			Singleton<RewardController>.getInstance().CheckShowVideoReward (RewardType.AddMeat);
		} else {
			Debug.Log("dont have video ads");
			Popup.showPopup("Error", "Don't have video reward right now!\nPlease try again later!");
		}
	}

	public override void OnReward(RewardType type, int value) {
		base.OnReward (type, value);
		if (type == RewardType.AddMeat) {
			GameLevelBase world = FindObjectOfType<GameLevelBase> ();
			// Adds this button's own m_valueAdd and ignores the value argument. For example,
			// MaxMeat 100 becomes 150 with the default of 50.
			world.MaxMeat += m_valueAdd;
			world.updateMeatAndSoldierCount();
		}
	}

	public override void Disable() {
		// The true argument also searches inactive children, so the hidden purchase button under
		// the same parent is found and shown in this button's place.
		AddCoinIAPBtn btn = transform.parent.GetComponentInChildren<AddCoinIAPBtn> (true);
		if (btn != null) {
			btn.gameObject.SetActive(true);
		}
		gameObject.SetActive (false);
	}

	public override void Reset (int level = 0) {
		base.Reset (level);
		m_HasReward = false;
		gameObject.SetActive (true);
	}
}
