/*
 * The game's store: one product per hero that costs diamonds, in hero order, then the gold and the
 * extra-slot products. Each purchase answers its callback once with the hero ID and whether it was
 * paid.
 */
using UnityEngine;
using UnityEngine.Purchasing;
using external;

namespace EpicBattle {
	/// <summary>
	/// Only one purchase is pending at a time: a buy started before the last one is answered
	/// replaces its callback and hero ID.
	/// </summary>
	public class Purchaser : MonoBehaviour, IStoreListener {
		public delegate void PurchaseDelegate (int heroID, bool success);
		public delegate void InitCompletedDelegate (ProductCollection products);

		public const string PRODUCT_GOLD = "com.unlock.gold1";
		public const string PRODUCT_SLOT = "com.unlock.addhero";

		public event InitCompletedDelegate OnInitCompleted;

		private static Purchaser s_Instance;
		private IStoreController m_StoreController;
		private bool m_IsInitializing;
		private PurchaseDelegate m_Callback;
		private int m_HeroID;

		/// <summary>
		/// The first read creates the object, keeps it across scene loads and starts initializing;
		/// IsInitialized stays false until the store answers.
		/// </summary>
		public static Purchaser Instance {
			get {
				if (s_Instance == null) {
					GameObject go = new GameObject ("Purchaser");
					DontDestroyOnLoad (go);
					s_Instance = go.AddComponent<Purchaser> ();
					s_Instance.InitializePurchasing ();
				}
				return s_Instance;
			}
		}

		public ProductCollection Products {
			get { return m_StoreController.products; }
		}

		public bool IsInitialized () {
			return m_StoreController != null;
		}

		public void InitializePurchasing () {
			// Repeated calls while initializing, or after a success, do nothing. A failure clears
			// the flag, so a later call tries again.
			if (IsInitialized () || m_IsInitializing) {
				return;
			}
			m_IsInitializing = true;
			ConfigurationBuilder builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());
			foreach (SoldierInfoModel model in Singleton<ModelManager>.getInstance ().SoldierArray) {
				// A hero with a CostUnlock above 0 becomes a non-consumable product, e.g. ID 2
				// becomes com.unlock.hero2; a hero whose cost is 0 gets no product.
				if (model.CostUnlock > 0) {
					builder.AddProduct (productForHero (model.ID), ProductType.NonConsumable);
				}
			}
			builder.AddProduct (PRODUCT_GOLD, ProductType.Consumable);
			builder.AddProduct (PRODUCT_SLOT, ProductType.Consumable);
			UnityPurchasing.Initialize (this, builder);
		}

		public ProductMetadata getMetadata (string productID) {
			return m_StoreController.products.WithID (productID).metadata;
		}

		public void BuyHero (int heroID, PurchaseDelegate callback) {
			buy (productForHero (heroID), heroID, callback);
		}

		public void BuyGold (PurchaseDelegate callback) {
			// Gold and slot purchases report hero ID 0.
			buy (PRODUCT_GOLD, 0, callback);
		}

		public void BuySlot (PurchaseDelegate callback) {
			buy (PRODUCT_SLOT, 0, callback);
		}

		private string productForHero (int heroID) {
			return "com.unlock.hero" + heroID;
		}

		private void buy (string productID, int heroID, PurchaseDelegate callback) {
			m_HeroID = heroID;
			m_Callback = callback;
			if (IsInitialized ()) {
				m_StoreController.InitiatePurchase (productID);
			} else {
				// Without a store, the callback is answered false at once, before buy returns.
				answer (false);
			}
		}

		private void answer (bool success) {
			PurchaseDelegate callback = m_Callback;
			// The callback is cleared before it runs, so each purchase is answered at most once,
			// and a callback that starts a new buy keeps that new callback.
			m_Callback = null;
			if (callback != null) {
				callback (m_HeroID, success);
			}
		}

		public void OnInitialized (IStoreController controller, IExtensionProvider extensions) {
			m_StoreController = controller;
			m_IsInitializing = false;
			if (OnInitCompleted != null) {
				OnInitCompleted (controller.products);
			}
		}

		public void OnInitializeFailed (InitializationFailureReason error) {
			m_IsInitializing = false;
			Debug.LogError ("Purchasing failed to initialize: " + error);
		}

		public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs args) {
			// Every processed product answers true. With no buy pending, there is no callback and
			// nothing is reported.
			answer (true);
			return PurchaseProcessingResult.Complete;
		}

		public void OnPurchaseFailed (Product product, PurchaseFailureReason reason) {
			answer (false);
		}
	}
}
