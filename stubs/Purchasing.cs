// Stand-in for the store library UnityEngine.Purchasing (billing): not a store. It initializes a
// frame later with the products it was configured with, each at a fixed price, and answers every
// purchase unpaid (the listener's OnPurchaseFailed).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing {
	public enum ProductType { Consumable, NonConsumable, Subscription }
	public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
	public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, PaymentDeclined, UserCancelled, Unknown }
	public enum PurchaseProcessingResult { Complete, Pending }

	public interface IExtensionProvider { }

	public interface IStoreController {
		ProductCollection products { get; }
		void InitiatePurchase (string productId);
	}

	public interface IStoreListener {
		void OnInitialized (IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed (InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e);
		void OnPurchaseFailed (Product product, PurchaseFailureReason reason);
	}

	public class ProductMetadata {
		public string localizedPriceString { get; internal set; }
	}

	public class ProductDefinition {
		public string id { get; internal set; }
		public ProductType type { get; internal set; }
	}

	public class Product {
		public ProductDefinition definition { get; internal set; }
		public ProductMetadata metadata { get; internal set; }
	}

	public class ProductCollection {
		internal List<Product> m_Products = new List<Product> ();
		public Product[] all { get { return m_Products.ToArray (); } }
		public Product WithID (string id) { return m_Products.FirstOrDefault (p => p.definition.id == id); }
	}

	public class PurchaseEventArgs {
		public PurchaseEventArgs (Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
		public Product purchasedProduct { get; private set; }
	}

	public class StandardPurchasingModule {
		public static StandardPurchasingModule Instance () { return new StandardPurchasingModule (); }
	}

	public class ConfigurationBuilder {
		internal ProductCollection m_Products = new ProductCollection ();
		public static ConfigurationBuilder Instance (StandardPurchasingModule module) { return new ConfigurationBuilder (); }
		/// <summary>
		/// Every product gets the fixed price string $0.99 here, whereas Unity IAP fills each
		/// product's metadata with the price the store reports.
		/// </summary>
		public ConfigurationBuilder AddProduct (string id, ProductType type) {
			m_Products.m_Products.Add (new Product {
				definition = new ProductDefinition { id = id, type = type },
				metadata = new ProductMetadata { localizedPriceString = "$0.99" }
			});
			return this;
		}
	}

	public static class UnityPurchasing {
		public static void Initialize (IStoreListener listener, ConfigurationBuilder builder) {
			// OnInitialized comes a frame later with a null extension provider, whereas Unity IAP
			// waits on the store and passes its extensions.
			Host.Later (() => listener.OnInitialized (new Store { m_Listener = listener, products = builder.m_Products }, null));
		}

		class Store : IStoreController {
			internal IStoreListener m_Listener;
			public ProductCollection products { get; internal set; }
			public void InitiatePurchase (string productId) {
				Host.Print ("[Store stand-in] " + productId + ": not paid");
				// Every purchase fails as PaymentDeclined, so ProcessPurchase is never called,
				// unlike Unity IAP, which opens the store's payment flow.
				m_Listener.OnPurchaseFailed (products.WithID (productId), PurchaseFailureReason.PaymentDeclined);
			}
		}
	}
}
