// Stand-in for the engine's in-app purchasing (UnityEngine.Purchasing): one local store, purchases answer unpaid.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing {
	public enum ProductType { NonConsumable }
	public enum PurchaseProcessingResult { Complete }
	public enum PurchaseFailureReason { PaymentDeclined }
	public enum InitializationFailureReason { PurchasingUnavailable }

	public interface IStoreListener {
		void OnInitialized (IStoreController controller, IExtensionProvider extensions);
		void OnInitializeFailed (InitializationFailureReason error);
		PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e);
		void OnPurchaseFailed (Product i, PurchaseFailureReason p);
	}

	public interface IStoreController {
		ProductCollection products { get; }
		void InitiatePurchase (Product product);
	}

	public interface IStoreExtension {}

	public interface IAppleExtensions : IStoreExtension {
		void RestoreTransactions (Action<bool> callback);
	}

	public interface IExtensionProvider {
		T GetExtension<T> () where T : IStoreExtension;
	}

	public interface IPurchasingModule {}

	public class StandardPurchasingModule : IPurchasingModule {
		public static StandardPurchasingModule Instance () {
			return new StandardPurchasingModule();
		}
	}

	public static class AppleAppStore {
		public const string Name = "AppleAppStore";
	}

	public static class GooglePlay {
		public const string Name = "GooglePlay";
	}

	// Store-specific ids by store name.
	public class IDs : IEnumerable<KeyValuePair<string, string>> {
		internal Dictionary<string, string> byStore = new Dictionary<string, string>();

		public void Add (string id, params string[] stores) {
			foreach (string s in stores) byStore[s] = id;
		}

		public IEnumerator<KeyValuePair<string, string>> GetEnumerator () { return byStore.GetEnumerator(); }
		IEnumerator IEnumerable.GetEnumerator () { return GetEnumerator(); }
	}

	public class ConfigurationBuilder {
		internal List<Product> products = new List<Product>();

		public static ConfigurationBuilder Instance (IPurchasingModule first, params IPurchasingModule[] rest) {
			return new ConfigurationBuilder();
		}

		public ConfigurationBuilder AddProduct (string id, ProductType type, IDs storeIDs) {
			bool apple = Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer;
			string storeId;
			if (!storeIDs.byStore.TryGetValue(apple ? AppleAppStore.Name : GooglePlay.Name, out storeId)) storeId = id;
			products.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = storeId, type = type } });
			return this;
		}
	}

	public class ProductDefinition {
		public string id;
		public string storeSpecificId;
		public ProductType type;
	}

	public class ProductMetadata {
		/// <summary>
		/// Every product gets this same fixed price and currency; Unity IAP fills the metadata from
		/// the store.
		/// </summary>
		public string localizedPriceString = "$2.99";
		public decimal localizedPrice = 2.99m;
		public string isoCurrencyCode = "USD";
	}

	public class Product {
		public ProductDefinition definition;
		public ProductMetadata metadata = new ProductMetadata();
		public bool availableToPurchase = true;
		public string transactionID;
	}

	public class ProductCollection {
		public Product[] all;

		public Product WithID (string id) {
			return Array.Find(all, p => p.definition.id == id);
		}
	}

	public class PurchaseEventArgs {
		public Product purchasedProduct;
	}

	/// <summary>
	/// Initialize answers OnInitialized at once. A purchase fails with PaymentDeclined unless a
	/// test has set approveNextPurchase (one shot), which makes it call ProcessPurchase instead.
	/// Restoring on Apple answers false: nothing to restore.
	/// </summary>
	public static class UnityPurchasing {
		public static bool approveNextPurchase;

		static UnityPurchasing () {
			PlayerLoop.reset += () => approveNextPurchase = false;
		}

		public static void Initialize (IStoreListener listener, ConfigurationBuilder builder) {
			PlayerLoop.Log("billing: initialized with " + string.Join(", ", builder.products.ConvertAll(p => p.definition.storeSpecificId)));
			Store store = new Store { listener = listener, products = new ProductCollection { all = builder.products.ToArray() } };
			// OnInitialized runs inside this call, before Initialize returns; Unity IAP answers
			// later, after reaching the store.
			listener.OnInitialized(store, store);
		}

		class Store : IStoreController, IExtensionProvider, IAppleExtensions {
			internal IStoreListener listener;
			public ProductCollection products { get; set; }
			int transactions;

			public void InitiatePurchase (Product product) {
				if (!approveNextPurchase) {
					PlayerLoop.Log("billing: purchase of " + product.definition.storeSpecificId + " not paid");
					listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
					return;
				}
				approveNextPurchase = false;
				product.transactionID = "test-transaction-" + (++transactions);
				PlayerLoop.Log("billing: purchase of " + product.definition.storeSpecificId + " approved");
				// The PurchaseProcessingResult that ProcessPurchase returns is ignored, while
				// Unity IAP keeps a purchase answered Pending open until it is confirmed.
				listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
			}

			public T GetExtension<T> () where T : IStoreExtension {
				return (T)(object)this;
			}

			public void RestoreTransactions (Action<bool> callback) {
				PlayerLoop.Log("billing: restore, nothing purchased");
				// Unity IAP passes whether the restore succeeded, so false here reads as a failed
				// restore rather than an empty one.
				callback(false);
			}
		}
	}
}
