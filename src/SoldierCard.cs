/*
 * One hero card of the gameplay canvas: the card art (the locked art for a locked hero), the hero's
 * name and meat cost. A click toggles the selection and reports it; a locked hero cannot be
 * selected, and unSelect never reports.
 */
using UnityEngine;
using UnityEngine.UI;
using external;

public class SoldierCard : MonoBehaviour {
	public delegate void SelectDelegate (int heroID, bool isSelect);

	[SerializeField]
	private Button m_Button;

	[SerializeField]
	private Image m_Image;

	[SerializeField]
	private Text m_TextName;

	[SerializeField]
	private Text m_TextMeat;

	[SerializeField]
	private GameObject m_Selected;

	private SoldierInfoModel m_Model;
	private SelectDelegate m_Callback;

	public int HeroID {
		get { return m_Model.ID; }
	}

	public void updateData (SoldierInfoModel model, SelectDelegate callback) {
		m_Model = model;
		m_Callback = callback;
		m_Image.sprite = SoldierUtils.Instance.getSoldierCardSprite (model.ID, !Singleton<UserManager>.getInstance ().IsHeroUnlocked (model.ID));
		m_TextName.text = model.Name;
		m_TextMeat.text = model.CostBuyMeat.ToString ();
		m_Button.onClick.AddListener (onClick);
		m_Selected.SetActive (false);
	}

	public void onSelect () {
		if (!Singleton<UserManager>.getInstance ().IsHeroUnlocked (HeroID)) {
			return;
		}
		m_Selected.SetActive (true);
		m_Callback (HeroID, true);
	}

	public void unSelect () {
		m_Selected.SetActive (false);
	}

	private void onClick () {
		if (m_Selected.activeSelf) {
			unSelect ();
			m_Callback (HeroID, false);
		} else {
			onSelect ();
		}
	}
}
