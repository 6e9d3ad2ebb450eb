// Stand-in for OpenIAB (OnePF in-app billing): the billing events, raised by the OpenIAB stand-in.
using System;

namespace OnePF {
	/// <summary>
	/// Unlike OpenIAB, this stub never raises billingNotSupportedEvent, queryInventoryFailedEvent
	/// or consumePurchaseFailedEvent.
	/// </summary>
	public static class OpenIABEventManager {
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<Inventory> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<Purchase> purchaseSucceededEvent;
		public static event Action<int, string> purchaseFailedEvent;
		public static event Action<Purchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		internal static void ClearHandlers() {
			billingSupportedEvent = null;
			billingNotSupportedEvent = null;
			queryInventorySucceededEvent = null;
			queryInventoryFailedEvent = null;
			purchaseSucceededEvent = null;
			purchaseFailedEvent = null;
			consumePurchaseSucceededEvent = null;
			consumePurchaseFailedEvent = null;
		}

		internal static void RaiseBillingSupported() {
			if (billingSupportedEvent != null) billingSupportedEvent();
		}

		internal static void RaiseQueryInventorySucceeded(Inventory inventory) {
			if (queryInventorySucceededEvent != null) queryInventorySucceededEvent(inventory);
		}

		internal static void RaisePurchaseSucceeded(Purchase purchase) {
			if (purchaseSucceededEvent != null) purchaseSucceededEvent(purchase);
		}

		internal static void RaisePurchaseFailed(int errorCode, string errorMessage) {
			if (purchaseFailedEvent != null) purchaseFailedEvent(errorCode, errorMessage);
		}

		internal static void RaiseConsumePurchaseSucceeded(Purchase purchase) {
			if (consumePurchaseSucceededEvent != null) consumePurchaseSucceededEvent(purchase);
		}
	}
}
