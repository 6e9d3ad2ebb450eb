// Stand-in for OpenIAB (OnePF in-app billing): the store calls, answered at once in process from a
// catalogue the host may set; no store, no payment.
using System.Collections.Generic;

namespace OnePF {
	public static class OpenIAB {
		// Set by the host: SKU -> price offered. When null, every mapped SKU is offered at DefaultPrice.
		public static Dictionary<string, string> Catalogue;
		public const string DefaultPrice = "$0.99";
		// What was asked, in order: "init", "queryInventory", "purchase:SKU", "consume:SKU".
		public static List<string> Requests = new List<string>();

		private static Dictionary<string, string> mapped = new Dictionary<string, string>();
		private static HashSet<string> paid = new HashSet<string>();
		private static List<Purchase> unconsumed = new List<Purchase>();

		// Host call: a purchase of this SKU succeeds from now until Reset.
		public static void MarkPaid(string sku) {
			paid.Add(sku);
		}

		// Clears catalogue, requests, mappings, paid marks and unconsumed purchases, and drops every
		// handler subscribed to OpenIABEventManager.
		public static void Reset() {
			Catalogue = null;
			Requests.Clear();
			mapped.Clear();
			paid.Clear();
			unconsumed.Clear();
			OpenIABEventManager.ClearHandlers();
		}

		public static void mapSku(string sku, string storeName, string storeSku) {
			mapped[sku] = storeSku;
		}

		public static void init(Options options) {
			Requests.Add("init");
			OpenIABEventManager.RaiseBillingSupported();
		}

		public static void queryInventory(string[] skus) {
			Requests.Add("queryInventory");
			List<SkuDetails> details = new List<SkuDetails>();
			foreach (string sku in skus) {
				string price = PriceOf(sku);
				if (price != null) {
					details.Add(new SkuDetails(sku, price));
				}
			}
			OpenIABEventManager.RaiseQueryInventorySucceeded(new Inventory(details, new List<Purchase>(unconsumed)));
		}

		public static void purchaseProduct(string sku, string developerPayload = "") {
			Requests.Add("purchase:" + sku);
			if (!paid.Contains(sku)) {
				OpenIABEventManager.RaisePurchaseFailed(-1005, "Purchase not paid: " + sku);
				return;
			}
			Purchase purchase = Purchase.CreateFromSku(sku);
			unconsumed.Add(purchase);
			OpenIABEventManager.RaisePurchaseSucceeded(purchase);
		}

		public static void consumeProduct(Purchase purchase) {
			Requests.Add("consume:" + purchase.Sku);
			unconsumed.RemoveAll(p => p.Sku == purchase.Sku);
			OpenIABEventManager.RaiseConsumePurchaseSucceeded(purchase);
		}

		private static string PriceOf(string sku) {
			if (Catalogue == null) {
				return mapped.ContainsKey(sku) ? DefaultPrice : null;
			}
			string price;
			return Catalogue.TryGetValue(sku, out price) ? price : null;
		}
	}
}
