/*
 * Lets the player watch a rewarded video to earn diamonds. Each time it is enabled, it sets the
 * amount from the game state: 130 after a win, otherwise 100. A click asks RewardController to
 * show a video, or shows an error popup when none is available. When OnReward arrives for
 * AddDiamond, it credits the diamonds with a 1.2-second display delay and plays the flying-diamond
 * effect.
 */
using UnityEngine;
using UnityEngine.UI;
using external;

public class AddDiamondBtn : RewardReceiver {
	[SerializeField]
	private Button m_Btn;
	
	[SerializeField]
	private Text m_Text;
	
	[SerializeField]
	private GameObject m_Effect;
	
	[SerializeField]
	private FlyingDiamondInitor m_anim;
	
	bool m_HasInitUI = false;

	[SerializeField]
	private int m_ValueAdd = 100;
	
	void Start () {
		m_RewardType = RewardType.AddDiamond;
		
		m_Btn.onClick.AddListener(OnBtn);
		initUI();
	}

	void OnEnable()
	{
		initUI();
	}

	void OnValidate () {
		m_Text = GetComponentInChildren<Text>();
		m_Btn = GetComponent<Button>();
	}
	
	void initUI () {
		// Without a GameController, the UI keeps its serialized values and stays as it was.
		if (GameController.Instance == null) {
			return;
		}

		if (GameController.Instance.CurrentState == GameState.End_Win) {
			m_ValueAdd = 130;
		} else {
			m_ValueAdd = 100;
		}

		m_Text.text = "+ " + m_ValueAdd;
		// Clears the reward flag so the button works again each time this screen opens.
		m_HasReward = false;
		m_Effect.SetActive(true);
		m_Btn.interactable = true;
	}

	void OnBtn () {
		// Once the reward is flagged, further clicks are ignored.
		if (m_HasReward) return;

		if (Singleton<RewardController> .getInstance().CanShowVideoReward()) {
			Singleton<RewardController> .getInstance().CheckShowVideoReward(RewardType.AddDiamond);
		} else {
			Debug.Log("dont have video ads");
			Popup.showPopup ("Error", "Don't have video reward right now!\nPlease try again later!");
		}
	}

	public override void OnReward (RewardType type, int value) {
		base.OnReward (type, value);
		if (type == RewardType.AddDiamond) {
			// The 1.2-second delay lets GameEnd update the total only after the diamonds have had
			// time to fly in.
			Singleton<UserManager>.getInstance().AddDiamond (m_ValueAdd, 1.2f);
			// The effect count is the rounded base-10 log of the amount, at least 1. For example,
			// 100 gives log 2.0, so 2 diamonds fly, and 130 gives log 2.11, which also rounds to
			// 2.
			m_anim.CreateAnimate (Mathf.Max(Mathf.RoundToInt(Mathf.Log10(m_ValueAdd)), 1));
		}
	}

	public override void Disable(){
        m_Effect.SetActive(false);
		m_Btn.interactable = false;
	}
}
