// Stand-in for OpenIAB (OnePF in-app billing): store names, init options, inventory, SKU details
// and purchases, as plain data.
using System.Collections.Generic;

namespace OnePF {
	public static class OpenIAB_Android {
		public const string STORE_GOOGLE = "com.google.play";
	}

	public class Options {
		public int checkInventoryTimeoutMs;
		public int discoveryTimeoutMs;
		public bool checkInventory;
		public string[] prefferedStoreNames;
		public Dictionary<string, string> storeKeys;
	}

	public class SkuDetails {
		public SkuDetails(string sku, string price) {
			Sku = sku;
			Price = price;
		}

		public string Sku { get; private set; }
		public string Price { get; private set; }
	}

	/// <summary>
	/// Only Sku is set, unlike OpenIAB's Purchase, which also carries order id, developer payload,
	/// token and signature.
	/// </summary>
	public class Purchase {
		public string Sku { get; private set; }

		public static Purchase CreateFromSku(string sku) {
			Purchase purchase = new Purchase();
			purchase.Sku = sku;
			return purchase;
		}
	}

	public class Inventory {
		private List<SkuDetails> details;
		private List<Purchase> purchases;

		public Inventory(List<SkuDetails> details, List<Purchase> purchases) {
			this.details = details;
			this.purchases = purchases;
		}

		public SkuDetails GetSkuDetails(string sku) {
			return details.Find(d => d.Sku == sku);
		}

		public List<Purchase> GetAllPurchases() {
			return new List<Purchase>(purchases);
		}
	}
}
