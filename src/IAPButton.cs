/*
 * Abstract base for purchase buttons. Start wires clicks to the subclass's OnBtn and shows
 * "+m_valueAdd". It fills the price from m_ProductID now, or later when the Purchaser finishes
 * initializing. Reset, also run on each level reload, restores the buyable state and hides the
 * button. Disable marks it purchased and shows the check mark. A pulse animation runs while the
 * object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Purchasing;
using EpicBattle;

public abstract class IAPButton : MonoBehaviour {
	[SerializeField]
	private Button m_Btn;

	[SerializeField]
	private Text m_Text;

	[SerializeField]
	private Text m_TextPrice;

	[SerializeField]
	protected int m_valueAdd = 100;

	[SerializeField]
	private GameObject m_Check;

	/// <summary>
	/// Subclasses assign this in their OnValidate; it selects the product whose price is displayed.
	/// </summary>
	[SerializeField, ReadOnly]
	protected string m_ProductID = string.Empty;
	protected bool m_HasPurchased;

	private void Start() {
		m_Btn.onClick.RemoveAllListeners ();
		m_Btn.onClick.AddListener (OnBtn);
		
		m_Text.text = "+" + m_valueAdd;

		if (Purchaser.Instance.IsInitialized()) {
			OnIAPInitCompleted (Purchaser.Instance.Products);
		} else {
			Purchaser.Instance.InitializePurchasing ();
		}
		Reset ();

		GameplayCanvas.Instance.OnLevelReloaded += Reset;
		Purchaser.Instance.OnInitCompleted += OnIAPInitCompleted;
		// The button starts hidden and is activated from outside, for example by a reward button's
		// Disable.
		gameObject.SetActive (false);
	}

	private void OnEnable() {
		StartAnimation ();
	}

	private void OnDisable() {
		StopAnimation ();
	}

	private void OnDestroy() {
		GameplayCanvas.Instance.OnLevelReloaded -= Reset;
		Purchaser.Instance.OnInitCompleted -= OnIAPInitCompleted;
	}

	protected virtual void OnValidate () {
		m_Btn = GetComponent<Button> ();
		Text[] texts = GetComponentsInChildren<Text> ();
		// Assumes the first Text child is the value label and the second is the price.
		m_Text = texts[0];
		m_TextPrice = texts[1];
	}

	protected abstract void OnBtn ();

	private void OnIAPInitCompleted(ProductCollection productCollection) {
		m_TextPrice.text = Purchaser.Instance.getMetadata (m_ProductID).localizedPriceString;
	}
	
	#region IAP specific
	
	protected void Disable() {
		StopAnimation ();
		
		m_HasPurchased = true;
		
		m_TextPrice.gameObject.SetActive (false);
		m_Btn.interactable = false;
		m_Check.SetActive (true);
	}
	
	private void Reset(int level = 0) {
		m_HasPurchased = false;
		
		m_TextPrice.gameObject.SetActive (true);
		m_Btn.interactable = true;
		m_Check.SetActive (false);
		// Every reset hides the button again, including on level reload, whose level argument is
		// unused here.
		gameObject.SetActive (false);
	}
	#endregion
	
	
	#region Animation
	
	private void StartAnimation() {
		transform.localScale = Vector3.one;
		transform.DOKill ();
		
		Sequence seq = DOTween.Sequence();
		// After a one-second delay the button scales to 1.1 over 0.3 s, then back to 1, looping
		// forever. Scale is set to one beforehand so the pulse is always relative to 1.
		seq.Append(transform.DOScale(transform.localScale * 1.1f, 0.3f).SetDelay(1));
		seq.Append(transform.DOScale(transform.localScale, 0.3f));
		seq.SetLoops(-1, LoopType.Restart);
		
		// Targeting the transform lets the transform's DOKill stop the whole sequence.
		seq.SetTarget(transform);
	}
	
	private void StopAnimation() {
		transform.DOKill ();
		transform.localScale = Vector3.one;
	}
	#endregion
}
