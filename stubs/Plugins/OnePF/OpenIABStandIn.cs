// Stand-in for the OpenIAB billing plug-in (OnePF): a store that answers unpaid.
// init reports billing supported; every purchase fails with an error; consuming succeeds.
// The store's answers arrive through OpenIABEventManager's public On... methods; only a test may call
// OnPurchaseSucceeded, to play a store that confirms a purchase.
using System;
using System.Collections.Generic;
using UnityEngine;
using PluginStandIns;

namespace OnePF
{
	public enum OptionsVerifyMode
	{
		VERIFY_EVERYTHING
	}

	public enum SearchStrategy
	{
		INSTALLER_THEN_BEST_FIT
	}

	public class Options
	{
		public int discoveryTimeoutMs;
		public bool checkInventory;
		public int checkInventoryTimeoutMs;
		public OptionsVerifyMode verifyMode;
		public SearchStrategy storeSearchStrategy;
		public string[] prefferedStoreNames;
		public string[] availableStoreNames;
		public Dictionary<string, string> storeKeys;
	}

	public static class OpenIAB_iOS
	{
		public const string STORE = "appstore";
	}

	public static class OpenIAB_Android
	{
		public const string STORE_GOOGLE = "com.google.play";
	}

	public class Inventory
	{
	}

	public class Purchase
	{
		public string Sku { get; private set; }

		public Purchase(string sku)
		{
			this.Sku = sku;
		}

		public override string ToString()
		{
			return "Purchase " + this.Sku;
		}
	}

	public static class OpenIABEventManager
	{
		public static event Action billingSupportedEvent;
		public static event Action<string> billingNotSupportedEvent;
		public static event Action<Inventory> queryInventorySucceededEvent;
		public static event Action<string> queryInventoryFailedEvent;
		public static event Action<Purchase> purchaseSucceededEvent;
		public static event Action<int, string> purchaseFailedEvent;
		public static event Action<Purchase> consumePurchaseSucceededEvent;
		public static event Action<string> consumePurchaseFailedEvent;

		// Where the store's answers arrive.
		public static void OnBillingSupported()
		{
			billingSupportedEvent?.Invoke();
		}

		public static void OnPurchaseFailed(int errorCode, string errorMessage)
		{
			purchaseFailedEvent?.Invoke(errorCode, errorMessage);
		}

		// TEST ONLY: plays a store that confirms a purchase. Nothing outside tests may call this.
		public static void OnPurchaseSucceeded(Purchase purchase)
		{
			purchaseSucceededEvent?.Invoke(purchase);
		}

		public static void OnConsumePurchaseSucceeded(Purchase purchase)
		{
			consumePurchaseSucceededEvent?.Invoke(purchase);
		}
	}

	public static class OpenIAB
	{
		public static void mapSku(string sku, string storeName, string storeSku)
		{
		}

		public static void init(Options options)
		{
			StandInPump.Later(OpenIABEventManager.OnBillingSupported);
		}

		// The stand-in store takes no payment: every purchase is refused.
		public static void purchaseProduct(string sku, string developerPayload = "")
		{
			StandInPump.Later(() => OpenIABEventManager.OnPurchaseFailed(6, "The store stand-in takes no payment: " + sku));
		}

		public static void consumeProduct(Purchase purchase)
		{
			StandInPump.Later(() => OpenIABEventManager.OnConsumePurchaseSucceeded(purchase));
		}
	}
}
