/*
 * Sets up in-app billing through OpenIAB and turns successful purchases into in-game rewards.
 * Start records the instance, maps each product ID to itself on the iOS store, and initializes
 * OpenIAB for Google Play only. mPurchaseProduct starts a purchase, and the outcome arrives
 * through the OpenIABEventManager handlers that OnEnable subscribes and OnDisable removes. A
 * successful purchase is consumed and its SKU selects an IAPManager reward index; the other
 * handlers only log and store status text in _label.
 */
using UnityEngine;
using System;
using OnePF;
using Solvedor;

/// <summary>
/// An attribute whose constructor takes a Type and stores nothing; it has no other members.
/// </summary>
public sealed class MonoPInvokeCallbackAttribute : System.Attribute
{
    public MonoPInvokeCallbackAttribute(System.Type type)
    {
    }
}

public class OpenIABTest : MonoBehaviour
{
    /// <summary>
    /// Assigned in Start rather than Awake, so it stays null until the first Start runs, and each
    /// new instance overwrites it.
    /// </summary>
    public static OpenIABTest instance;

    //custom const value
	public const string NO_ADS_ID = "com.rennetra.street.assassin.action.removeads";
    public const string PRODUCT_1_ID = "com.rennetra.street.assassin.action.coinpack1";
    public const string PRODUCT_2_ID = "com.rennetra.street.assassin.action.coinpack2";
    public const string PRODUCT_3_ID = "com.rennetra.street.assassin.action.coinpack3";
    public const string PRODUCT_4_ID = "com.rennetra.street.assassin.action.coinpack4";
    public const string PRODUCT_5_ID = "com.rennetra.street.assassin.action.coinpack5";
    public const string PRODUCT_6_ID = "com.rennetra.street.assassin.action.coinpack6";
    public const string PRODUCT_7_ID = "com.rennetra.street.assassin.action.coinpack7";
    public const string PRODUCT_8_ID = "com.rennetra.street.assassin.action.coinpack8";
    public const string PRODUCT_9_ID = "com.rennetra.street.assassin.action.coinpack9";

    const string SKU = "sku";
	
	
	/// <summary>
	/// Becomes true only when billingSupportedEvent fires after OpenIAB.init.
	/// </summary>
	private bool _isInitialized = false;
	private Inventory _inventory;
	const float X_OFFSET         = 10;
	const float Y_OFFSET         = 10;
	const int SMALL_SCREEN_SIZE = 800;
	const int LARGE_FONT_SIZE   = 34;
	const int SMALL_FONT_SIZE   = 24;
	const int LARGE_WIDTH       = 380;
	const int SMALL_WIDTH       = 160;
	const int LARGE_HEIGHT      = 100;
	const int SMALL_HEIGHT      = 40;
	
	int _column = 0;
	int _row    = 0;
	/// <summary>
	/// Holds the latest status text written by the inventory, purchase and consume handlers.
	/// </summary>
	string _label = string.Empty;
	
	
	/// <summary>
	/// OnEnable runs before Start, so these handlers are attached before OpenIAB.init and can catch
	/// its billingSupported or billingNotSupported result.
	/// </summary>
	private void OnEnable()
	{
		OpenIABEventManager.billingSupportedEvent                += billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent             += billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent         += queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent            += queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent               += purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent                  += purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent        += consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent           += consumePurchaseFailedEvent;
	}

	private void OnDisable()
	{
		OpenIABEventManager.billingSupportedEvent                -= billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent             -= billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent         -= queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent            -= queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent               -= purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent                  -= purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent        -= consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent           -= consumePurchaseFailedEvent;
	}

    void Awake()
    {
        Debug.Log("hackyhack: OpenIABTest awake()");
    }
    
	void Start ()
	{
        Debug.Log("hackyhack: OpenIABTest start()");
        instance = this;
		
		// map products for Apple App store
        
        OpenIAB.mapSku(NO_ADS_ID, OpenIAB_iOS.STORE, NO_ADS_ID);
        // The store-neutral SKU and the iOS store SKU are the same string for every product.
        OpenIAB.mapSku(PRODUCT_1_ID, OpenIAB_iOS.STORE, PRODUCT_1_ID);
        OpenIAB.mapSku(PRODUCT_2_ID, OpenIAB_iOS.STORE, PRODUCT_2_ID);
        OpenIAB.mapSku(PRODUCT_3_ID, OpenIAB_iOS.STORE, PRODUCT_3_ID);
        OpenIAB.mapSku(PRODUCT_4_ID, OpenIAB_iOS.STORE, PRODUCT_4_ID);
        OpenIAB.mapSku(PRODUCT_5_ID, OpenIAB_iOS.STORE, PRODUCT_5_ID);
        OpenIAB.mapSku(PRODUCT_6_ID, OpenIAB_iOS.STORE, PRODUCT_6_ID);
        OpenIAB.mapSku(PRODUCT_7_ID, OpenIAB_iOS.STORE, PRODUCT_7_ID);
        OpenIAB.mapSku(PRODUCT_8_ID, OpenIAB_iOS.STORE, PRODUCT_8_ID);
        OpenIAB.mapSku(PRODUCT_9_ID, OpenIAB_iOS.STORE, PRODUCT_9_ID);
        
        // map products for Google Play
        string base64EncodedPublicKey = "YOUR_GOOGLE_PLAY_BASE64_PUBLIC_KEY";

        

		Options options = new Options ();
		// Timeouts are in milliseconds: 20000 gives the inventory check 20 s and 10000 gives store
		// discovery 10 s.
		options.checkInventoryTimeoutMs          = 20000;
		options.discoveryTimeoutMs                = 10000;
		// With the inventory check off, _inventory stays null until a queryInventorySucceededEvent
		// delivers a non-null inventory.
		options.checkInventory                    = false;
		// Full verification uses the per-store public key supplied in storeKeys below.
		options.verifyMode                        = OptionsVerifyMode.VERIFY_EVERYTHING;
		// Preferred and available stores are both limited to Google Play, so no other Android
		// store is chosen.
		options.prefferedStoreNames               = new string[] { OpenIAB_Android.STORE_GOOGLE };
		options.availableStoreNames               = new string[] { OpenIAB_Android.STORE_GOOGLE };
		options.storeKeys                         = new System.Collections.Generic.Dictionary<string, string>{ { OpenIAB_Android.STORE_GOOGLE, base64EncodedPublicKey } };
        options.storeSearchStrategy               = SearchStrategy.INSTALLER_THEN_BEST_FIT;
		

		// Initialization is asynchronous; its result comes back through billingSupportedEvent or
		// billingNotSupportedEvent.
		OpenIAB.init (options);
	}
	
	
	// trigger the purchase of the product using the product identifier
	public void mPurchaseProduct ( string productIdentifier ) 
	{
        Debug.Log("hackyhack: buy - click IAP");
		// Passes an empty string as the second argument; the result is reported through
		// purchaseSucceededEvent or purchaseFailedEvent.
		OpenIAB.purchaseProduct (productIdentifier, string.Empty);
	}

	#region Billing subscription methods

	private void billingSupportedEvent()
	{
		_isInitialized = true;
		Debug.Log("billingSupportedEvent");
	}
	private void billingNotSupportedEvent(string error)
	{
		Debug.Log("billingNotSupportedEvent: " + error);
	}

	private void queryInventorySucceededEvent(Inventory inventory)
	{
		Debug.Log("queryInventorySucceededEvent: " + inventory);
		if (inventory != null)
		{
			_label     = inventory.ToString();
			_inventory = inventory;
		}
	}
	private void queryInventoryFailedEvent(string error)
	{
		Debug.Log("queryInventoryFailedEvent: " + error);
		_label = error;
	}

	private void purchaseSucceededEvent(Purchase purchase)
	{
        Debug.Log("hackyhack: Purchase is successful - "+purchase.Sku);
        // Consuming lets the same consumable SKU be bought again. The reward below is granted
        // without waiting for the consume result, which arrives later through the consume events.
        OpenIAB.consumeProduct (purchase);
        
        // Coin packs 1 to 5 map to reward indices 0 to 4; for example, PRODUCT_3_ID calls
        // RewardProduct(2). Any other SKU, including NO_ADS_ID, reaches the log below with no
        // reward call.
        if (purchase.Sku == PRODUCT_1_ID)
        {
            IAPManager.instance.RewardProduct(0);
        }
        else if (purchase.Sku == PRODUCT_2_ID)
        {
            IAPManager.instance.RewardProduct(1);
        }
        else if (purchase.Sku == PRODUCT_3_ID)
        {
            IAPManager.instance.RewardProduct(2);
        }
        else if (purchase.Sku == PRODUCT_4_ID)
        {
            IAPManager.instance.RewardProduct(3);
        }
        else if (purchase.Sku == PRODUCT_5_ID)
        {
            IAPManager.instance.RewardProduct(4);
        }
		
        
		Debug.Log("purchaseSucceededEvent: " + purchase);
		_label = "PURCHASED:" + purchase.ToString();
	}
	private void purchaseFailedEvent(int errorCode, string errorMessage)
	{
		Debug.Log ("purchaseFailedEvent: " + errorMessage);
		_label = "Purchase Failed: " + errorMessage;
	}

	private void consumePurchaseSucceededEvent(Purchase purchase)
	{
		Debug.Log ("consumePurchaseSucceededEvent: " + purchase);
		_label = "CONSUMED: " + purchase.ToString();
	}
	private void consumePurchaseFailedEvent(string error)
	{
		Debug.Log ("consumePurchaseFailedEvent: " + error);
		_label = "Consume Failed: " + error;
	}
	#endregion
}
