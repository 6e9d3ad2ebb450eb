/*
 * Singleton Unity component that runs in-app purchases of five life packs through the OpenIAB
 * plugin, with Google Play as the preferred store. Start maps the SKUs and calls OpenIAB.init. The
 * rest happens in event handlers, which OnEnable subscribes before Start runs. When billing is
 * supported, the component marks itself initialized and queries the inventory. A successful query
 * fills products and consumes each owned purchase, and a successful purchase is consumed at once.
 * When a consume succeeds, lives are credited to UserData, the Buy screen thanks the user and the
 * data is saved.
 */
using UnityEngine;
using System.Collections.Generic;
using OnePF;
public class StoreOpenIAB : MonoBehaviour
{
	/// <summary>
	/// Set only in billingSupportedEvent; until then getProductsDetails does nothing.
	/// </summary>
	private	bool	_isInitialized = false;
	/// <summary>
	/// Keeps OnEnable from adding each handler twice; OnDisable clears it so that a later enable
	/// subscribes again.
	/// </summary>
	private	bool	_isListening = false;

	/// <summary>
	/// The keys are the SKUs queried once billing is supported and the order in which products is
	/// filled. consumePurchaseSucceededEvent writes its own life amounts, so a change here must
	/// also be made there.
	/// </summary>
	[HideInInspector]
	public Dictionary<string, int>	productsLifeById = new Dictionary<string, int>() { { "com.evdevex.kiwiclapas.products.life.pack_1", 10 },
													   { "com.evdevex.kiwiclapas.products.life.pack_2", 40 },
													   { "com.evdevex.kiwiclapas.products.life.pack_3", 80 },
													   { "com.evdevex.kiwiclapas.products.life.pack_4", 200 },
													   { "com.evdevex.kiwiclapas.products.life.pack_5", 500 }
													 };

	/// <summary>
	/// Percentages keyed by the same SKUs; nothing in this class reads them.
	/// </summary>
	public Dictionary<string, int>	productsDiscountById = new Dictionary<string, int>() { { "com.evdevex.kiwiclapas.products.life.pack_1", 0 },
														   				    				   { "com.evdevex.kiwiclapas.products.life.pack_2", 25 },
														   				    				   { "com.evdevex.kiwiclapas.products.life.pack_3", 35 },
														   				    				   { "com.evdevex.kiwiclapas.products.life.pack_4", 50 },
														   				    				   { "com.evdevex.kiwiclapas.products.life.pack_5", 60 }
												                         				 };
	/// <summary>
	/// Null until the first successful inventory query, then replaced on each query. SKUs the store
	/// did not return are left out.
	/// </summary>
	public	List<SkuDetails>	products;
	public static StoreOpenIAB	instance;
	
	void Awake ()
	{
		// The first instance survives scene loads, and any later copy destroys its own GameObject,
		// so only one stays alive.
		if (instance == null)
		{
			DontDestroyOnLoad(gameObject);
			instance = this;
		}
		else if (instance != this)
		{
			Destroy(gameObject);
		}
	}
	
	public void Start ()
	{
		// map SKU
		
		OpenIAB.mapSku ("com.evdevex.kiwiclapas.products.life.pack_1", OpenIAB_Android.STORE_GOOGLE, "com.evdevex.kiwiclapas.products.life.pack_1");
		OpenIAB.mapSku ("com.evdevex.kiwiclapas.products.life.pack_2", OpenIAB_Android.STORE_GOOGLE, "com.evdevex.kiwiclapas.products.life.pack_2");
		OpenIAB.mapSku ("com.evdevex.kiwiclapas.products.life.pack_3", OpenIAB_Android.STORE_GOOGLE, "com.evdevex.kiwiclapas.products.life.pack_3");
		OpenIAB.mapSku ("com.evdevex.kiwiclapas.products.life.pack_4", OpenIAB_Android.STORE_GOOGLE, "com.evdevex.kiwiclapas.products.life.pack_4");
		OpenIAB.mapSku ("com.evdevex.kiwiclapas.products.life.pack_5", OpenIAB_Android.STORE_GOOGLE, "com.evdevex.kiwiclapas.products.life.pack_5");
		
		// set keys
		Options options = new Options();
		options.checkInventoryTimeoutMs = 3000;
		options.discoveryTimeoutMs = 5000;
		// Inventory is not checked during init; billingSupportedEvent queries it explicitly
		// instead.
		options.checkInventory = false;
		options.prefferedStoreNames = new [] { OpenIAB_Android.STORE_GOOGLE };
		
		Dictionary<string, string> storeKeys = new Dictionary<string, string>();
		storeKeys.Add(OpenIAB_Android.STORE_GOOGLE, "YOUR_GOOGLE_PLAY_PUBLIC_KEY");
		options.storeKeys = storeKeys;

		// The result arrives asynchronously through billingSupportedEvent or
		// billingNotSupportedEvent.
		OpenIAB.init(options);
	}
	
	public void getProductsDetails(string[] productSkuList)
	{
		if (_isInitialized)
			OpenIAB.queryInventory(productSkuList);
	}
	public void purchaseProduct(string productId)
	{
		// Passes an empty developer payload.
		OpenIAB.purchaseProduct ( productId, string.Empty );
	}
	
	/// <summary>
	/// Builds a Purchase from the SKU alone; nothing in this class calls this overload.
	/// </summary>
	private void consumeProduct(string productId)
	{
		OpenIAB.consumeProduct (Purchase.CreateFromSku(productId));
	}
	
	public void consumeProduct ( Purchase purchase )
	{
		OpenIAB.consumeProduct (purchase );
	}
	
	private void OnEnable()
	{
		if (_isListening)
			return;
		
		OpenIABEventManager.billingSupportedEvent += billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent += billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent += purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent += purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
		
		_isListening = true;
	}
	
	private void OnDisable()
	{
		OpenIABEventManager.billingSupportedEvent -= billingSupportedEvent;
		OpenIABEventManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		OpenIABEventManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		OpenIABEventManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		OpenIABEventManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		OpenIABEventManager.purchaseFailedEvent -= purchaseFailedEvent;
		OpenIABEventManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		OpenIABEventManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
		
		_isListening = false;
	}
	
	private void billingSupportedEvent()
	{
		_isInitialized = true;
		// Queries every SKU that is a key of productsLifeById.
		OpenIAB.queryInventory(new List<string>( productsLifeById.Keys).ToArray());
	}
	
	private void billingNotSupportedEvent(string error)
	{
	}
	
	void queryInventorySucceededEvent (Inventory inventory)
	{
		products = new List<SkuDetails>();
		foreach (string sku in productsLifeById.Keys)
		{
			SkuDetails	sd = inventory.GetSkuDetails(sku);
			if (sd != null)
				products.Add(sd);
		}
		// Each consume that succeeds reaches consumePurchaseSucceededEvent, so owned purchases
		// found here are also credited with lives.
		List<Purchase>	purchases = inventory.GetAllPurchases ();
		foreach (Purchase p in purchases)
		{
			OpenIAB.consumeProduct(p);
		}
    }
	
	private void queryInventoryFailedEvent(string error)
	{
	}
	
	// Handle Purchase
	private void purchaseSucceededEvent(Purchase purchase)
	{
		// Lives are credited only after the consume succeeds, not at purchase time.
		consumeProduct (purchase);
	}

    private void purchaseFailedEvent(int errorCode, string errorMessage)
	{
	}
	
	void consumePurchaseSucceededEvent (Purchase purchase)
	{
		// An unknown SKU adds no lives but still gets the thank-you, the flag and the save below.
		// For example, the third pack adds 80.
		switch ( purchase.Sku )
		{
		case "com.evdevex.kiwiclapas.products.life.pack_1":
			UserData.instance.LifeCount += 10;
			break;
		case "com.evdevex.kiwiclapas.products.life.pack_2":
			UserData.instance.LifeCount += 40;
			break;
		case "com.evdevex.kiwiclapas.products.life.pack_3":
			UserData.instance.LifeCount += 80;
			break;
		case "com.evdevex.kiwiclapas.products.life.pack_4":
			UserData.instance.LifeCount += 200;
			break;
		case "com.evdevex.kiwiclapas.products.life.pack_5":
			UserData.instance.LifeCount += 500;
			break;
		}
		// Needs a GameObject named "Buy" carrying a BuyScript in the current scene whenever a
		// consume completes, including consumes started from the inventory query.
		BuyScript	bs = GameObject.Find("Buy").GetComponent<BuyScript>();
		bs.thanksUser ();
		UserData.instance.hasPurchased = true;
		UserData.instance.Save ();
   }
	
	void consumePurchaseFailedEvent (string error)
	{
	}
	
	private void restoreFailedEvent(string obj)
	{
	}
}
