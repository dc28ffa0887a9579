using UnityEngine;
using UnityEngine.UI;
using EpicBattle;
using UnityEngine.Purchasing;
using external;
using UnityEngine.Events;
using System;

public class EpicScene : MonoBehaviour {
	[SerializeField]
	private RectTransform m_CharacterContainer;

	[SerializeField]
	private EpicCharacterItem m_CharacterItemPrefab;
	
	[SerializeField]
	private EpicCharacterItem[] m_CharacterItems;
	
	[SerializeField]
	private Text m_TextTotalDiamond;
	
	[SerializeField]
	private GameObject m_LockObject;
	
	[SerializeField]
	private Text m_TextPrice;
	
	[SerializeField]
	private Text m_TextPriceIAP;
	
	[SerializeField]
	private Button m_ButtonPrev;
	
	[SerializeField]
	private Button m_ButtonNext;

	[SerializeField]
	private Button m_btnUnlockDiamond;
	
	[SerializeField]
	private Button m_btnUnlockIAP;

	[SerializeField]
	private GameObject m_TextUnlockPreHero;

	private EpicCharacterItem m_CurrentItem = null;
	
	private System.Collections.Generic.List<EpicCharacterItem> m_ListItems = new System.Collections.Generic.List<EpicCharacterItem>();
	
	private Purchaser m_iapPurchase;
	private System.Collections.Generic.List<string> m_ListPriceString = new System.Collections.Generic.List<string>();
	
	private int m_CurrentPage = 0;
	
	void Awake () {
		m_iapPurchase = Purchaser.Instance;

		m_btnUnlockDiamond.onClick.AddListener (onButtonUnlockDiamond);
		m_btnUnlockIAP.onClick.AddListener (onButtonUnlockIAP);
	}
	
	void Start () {
		foreach (EpicCharacterItem item in m_CharacterItems) {
			int heroID = item.SoldierID;
			if (Singleton<UserManager> .getInstance ().IsHeroDefaultUnlocked (heroID)) {
				Destroy (item.gameObject);
			} else {
				m_ListItems.Add (item);
			}
		}
		initUI ();
		
		if (m_iapPurchase.IsInitialized ()) {
			OnIAPInitCompleted (m_iapPurchase.Products);
		} else {
			Loading.showLoading ();
		}
	}
	
	void initUI () {
		onPageSnapChange (m_CurrentPage);
		onDiamondChanged (Singleton<UserManager>.getInstance ().CurrentDiamond);
	}
	
	void OnEnable () {
		Singleton<UserManager> .getInstance ().OnDiamondChanged += onDiamondChanged;
		if (!m_iapPurchase.IsInitialized ()) {
			m_iapPurchase.OnInitCompleted += OnIAPInitCompleted;
		}
	}

	void OnDisable () {
		Singleton<UserManager> .getInstance ().OnDiamondChanged -= onDiamondChanged;
		if (!m_iapPurchase.IsInitialized ()) {
			m_iapPurchase.OnInitCompleted -= OnIAPInitCompleted;
		}
	}
	
	#region editor methods
#if UNITY_EDITOR
	void OnValidate () {
		m_CharacterItems = m_CharacterContainer.GetComponentsInChildren<EpicCharacterItem> ();
	}
#endif
	#endregion
	
	void onDiamondChanged (int diamond, float delay = 0f) {
		m_TextTotalDiamond.text = diamond.ToString ();
	}

	void OnIAPInitCompleted (ProductCollection productCollection) {
		m_iapPurchase.OnInitCompleted -= OnIAPInitCompleted;
		Loading.hideLoading ();
		
		foreach (Product product in productCollection.all) {
			m_ListPriceString.Add (product.metadata.localizedPriceString);
		}
		updateCostIAP (0);
	}

	public void onButtonNext () {
		onPageSnapChange (++m_CurrentPage);
	}
	
	public void onButtonPrev () {
		onPageSnapChange (--m_CurrentPage);
	}
	
	public void onButtonBack() {
		string sceneToLoad = string.IsNullOrEmpty(SceneUtils.LastSceneName) ? SceneConfig.SceneEnum.MainMenu.ToString() : SceneUtils.LastSceneName;
		SceneUtils.loadScene (sceneToLoad, 0.5f, null);
	}
	
	public void onButtonUnlockIAP () {

		Popup popup = Popup.showPopup ("Unlock hero", "Do you want to unlock this hero?", string.Empty, null, string.Empty, null, string.Empty, null);

		popup.addCallback (0, "Yes", delegate {
			if (Singleton<UserManager> .getInstance ().IsHeroUnlocked (m_CurrentItem.SoldierID)){
				m_LockObject.SetActive (false);
				return;
			}

			Loading.showLoading ();
			try {
				m_iapPurchase.BuyHero (m_CurrentItem.SoldierID, delegate (int heroID, bool success) {
					Loading.hideLoading ();
					if (success) {
						Singleton<UserManager> .getInstance ().UnlockHero (heroID);
						m_LockObject.SetActive (false);
						Popup.showPopup ("Unlock hero", "Hero unlocked!", string.Empty, null, string.Empty, null, string.Empty, null);
					} else {
						Popup.showPopup ("Unlock hero", "Unlock hero failed!", string.Empty, null, string.Empty, null, string.Empty, null);
					}
				});
			} catch (Exception e) {
				Debug.LogError (e);
				Loading.hideLoading ();
				Popup.showPopup ("Unlock hero", "Unlock hero failed!", string.Empty, null, string.Empty, null, string.Empty, null);
			}
		});

		popup.addCallback (1, "No");
	}
	
	public void onButtonUnlockDiamond () {
		Popup popup = Popup.showPopup ("Unlock hero", "Do you want to unlock this hero?", string.Empty, null, string.Empty, null, string.Empty, null);
		
		popup.addCallback (0, "Yes", delegate {
			SoldierInfoModel model = Singleton<ModelManager> .getInstance ().SoldierInfoByID (m_CurrentItem.SoldierID);
			if (Singleton<UserManager> .getInstance ().IsHeroUnlocked (model.ID)){
				Debug.Log ("already unlock");
				m_LockObject.SetActive (false);
				return;
			}

			if (Singleton<UserManager> .getInstance ().UseDiamond (model.CostUnlock)
			    ) {
				Singleton<UserManager> .getInstance ().UnlockHero (model.ID);
				m_LockObject.SetActive (false);
				Popup.showPopup ("Unlock hero", "Hero unlocked!", string.Empty, null, string.Empty, null, string.Empty, null);
			} else {
				Popup.showPopup ("Unlock hero", "Not enough diamond!", string.Empty, null, string.Empty, null, string.Empty, null);
			}
		});
		
		popup.addCallback (1, "No");
	}
	
	public void onPageSnapChange (int page) {
		if (page < 0 || page > m_ListItems.Count - 1)
			return;
		updateItemByPage (page);
		updateUIByPage (page);
	}
	
	void updateItemByPage (int page) {
		for (int i = 0; i < m_ListItems.Count; i++) {
			if (page == i) {
				m_ListItems [i].gameObject.SetActive (true);
				m_CurrentItem = m_ListItems [page];
			} else {
				m_ListItems [i].gameObject.SetActive (false);
			}
		}
	}
	
	void updateUIByPage (int page) {
		m_ButtonPrev.interactable = !(page == 0);
		m_ButtonNext.interactable = !(page == (m_ListItems.Count - 1));
		if (!Singleton<UserManager> .getInstance ().IsHeroUnlocked (m_CurrentItem.SoldierID)) {
			updateCostDiamond ();
			updateCostIAP (page);
			m_LockObject.SetActive (true);

			if (page > 0 && !Singleton<UserManager> .getInstance ().IsHeroUnlocked (m_ListItems[page - 1].SoldierID)) {
				m_TextUnlockPreHero.SetActive (true);
				m_btnUnlockDiamond.interactable = false;
				m_btnUnlockIAP.interactable = false;
			} else {
				m_TextUnlockPreHero.SetActive (false);
				m_btnUnlockDiamond.interactable = true;
				m_btnUnlockIAP.interactable = true;
			}
		} else {
			m_TextUnlockPreHero.SetActive (false);

			m_LockObject.SetActive (false);
		}
	}
	
	void updateCostDiamond () {
		SoldierInfoModel model = Singleton<ModelManager> .getInstance ().SoldierInfoByID (m_CurrentItem.SoldierID);
		m_TextPrice.text = model.CostUnlock.ToString ();
	}
	
	void updateCostIAP (int page) {
		if (page <= (m_ListPriceString.Count - 1)) {
			m_TextPriceIAP.text = m_ListPriceString [page];
			m_btnUnlockIAP.gameObject.SetActive (true);
		} else {
			m_btnUnlockIAP.gameObject.SetActive (false);
		}
	}
}
