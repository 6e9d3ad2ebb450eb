/*
 * Builds the in-app purchase list when the device has a network connection, and otherwise shows a
 * one-time network alert. Each product row is wired to purchase, press and release handlers. The
 * flags storeOn and networkMsgOn are shared between Awake and resume-from-pause. They stop a
 * resume from building the list twice or stacking alerts. After a purchase, thanksUser plays the
 * store animation and shows a thanks message. Validating that message deducts the crush count from
 * lives, restarts the level and saves.
 */
using UnityEngine;
using System.Collections.Generic;
using OnePF;

public class BuyScript : MonoBehaviour {
	
	public GameObject InAppPurchase;
	
	GameObject[] iaps;
	GameObject store;
	GameObject thx;
	
	bool canPurchase;
	bool networkMsgOn;
	bool storeOn;
	
	void Awake () {
		// Any existing GameSaver object is destroyed before the store is built.
		GameObject gs = GameObject.Find("GameSaver");
		if(gs != null){
			Destroy(gs);
		}
		ShowInAppIfAvailable();
	}

	void ShowInAppIfAvailable() {
		if(Application.internetReachability != NetworkReachability.NotReachable){
			canPurchase = true;
		}else{
			canPurchase=false;
		}
		
		// storeOn keeps a later resume from adding duplicate rows. A NullReferenceException
		// anywhere in the build clears it, so the next resume retries.
		if(canPurchase && !storeOn){
			store = GameObject.Find("Store");
			GameObject IAPList = GameObject.Find("inAppList");
			try{
				storeOn = true;
				List<SkuDetails> IAPs = StoreOpenIAB.instance.products;
				int i = 0;
				if(IAPs != null) {
					foreach(var iap in IAPs){
						int life;
						// Only SKUs that have a life count get a row. i counts rows actually
						// shown, so skipped SKUs leave no gap in the layout.
						if (StoreOpenIAB.instance.productsLifeById.TryGetValue(iap.Sku, out life)) {
							GameObject IAP = (GameObject)Instantiate(InAppPurchase);
							StoreItem si = IAP.GetComponent<StoreItem>();
							si.PackId = iap.Sku;
							Transform label = IAP.transform.Find("Label");
							label.GetComponent<TextMesh>().text = i18n.I18n.__("life", life);
							Transform price = IAP.transform.Find("BuyButton").Find("Label");
							price.GetComponent<TextMesh>().text = iap.Price;
							Transform discount = IAP.transform.Find("Discount");
							int discountValue = 0;
							var discountText = string.Empty;
							// The discount label stays empty unless a discount above zero is
							// listed. For example, 20 gives "-20%".
							if (StoreOpenIAB.instance.productsDiscountById.TryGetValue(iap.Sku, out discountValue) && discountValue > 0) {
								discountText = string.Format("-{0}%", discountValue);
							}
							discount.GetComponent<tk2dTextMesh>().text = discountText;
							tk2dUIItem btn = IAP.GetComponentInChildren<tk2dUIItem>();
							btn.OnClickUIItem += buyBtnPressed;
							btn.OnDownUIItem += buyBtnDown;
							btn.OnUpUIItem += buyBtnUp;
							IAP.transform.parent = IAPList.transform;
							Vector3 iapPos = IAP.transform.position;
							// Rows stack downward 1.5 units apart from y = 2: row 0 sits at 2, row
							// 1 at 0.5 and row 2 at -1.
							iapPos.y = 2f - 1.5f * i;
							IAP.transform.localPosition = iapPos;
							i++;
						}
					}
				}
			} catch (System.NullReferenceException) {
				storeOn = false;
			}
		}else if(!canPurchase && !networkMsgOn){
			ShowNetworkAlert();
		}
	}
	
	void ShowNetworkAlert() {
		print("ShowNetworkAlert");
		GameObject message = Instantiate (Resources.Load ("MessagePrefab")) as GameObject;

		MessageScript messageScript = message.GetComponent<MessageScript>();
		messageScript.initWithMessageKeyAndAutoRemove("networkMsg", true);
		// The subscription is to a static event, so ValidPressed removes itself to avoid running
		// again for later messages.
		MessageScript.didValid += ValidPressed;
		networkMsgOn = true;
	}

	void ShowThanksMessage() {
		print("ShowThanksMessage");
		GameObject message = Instantiate (Resources.Load ("MessagePrefab")) as GameObject;
		message.name = "ThanksMessage";
		
		MessageScript messageScript = message.GetComponent<MessageScript>();
		messageScript.initWithMessageKeyAndAutoRemove("thank_for_purchase", false);
		// PurshaseDidFinish unsubscribes itself when the thanks message is validated.
		MessageScript.didValid += PurshaseDidFinish;
	}
		
	void ValidPressed(){
		MessageScript.didValid -= ValidPressed;
		networkMsgOn = false;
	}

	/// <summary>
	/// On resume the network is checked again, which may build the list or show the alert.
	/// </summary>
	void OnApplicationPause(bool isPaused){
		if(isPaused==false){
			print("OnApplicationPause");
			ShowInAppIfAvailable();
		}
	}
	
	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)){ 
			cancelBtnPressed();
		}
	}
	
	void buyBtnPressed(tk2dUIItem obj){
		// PackId was set on the row's StoreItem when the list was built, and is found through the
		// clicked button's parents.
		var packId = obj.GetComponentInParent<StoreItem>().PackId;
		
		StoreOpenIAB.instance.purchaseProduct(packId);
	}
	
	public void cancelBtnPressed () {
		GameManager gManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		gManager.LoadGameOverScreen();
	}
	
	/// <summary>
	/// Pressing tints every sliced sprite under the button gray; buyBtnUp restores white.
	/// </summary>
	public void buyBtnDown(tk2dUIItem sender) {
		tk2dSlicedSprite[] sprites = sender.GetComponentsInChildren<tk2dSlicedSprite>();
		foreach (var item in sprites) {
			item.color = Color.gray;
		}
	}
	
	public void buyBtnUp(tk2dUIItem sender) {
		tk2dSlicedSprite[] sprites = sender.GetComponentsInChildren<tk2dSlicedSprite>();
		foreach (var item in sprites) {
			item.color = Color.white;
		}
	}
	
	public void thanksUser() {
		print("thanksUser");
		store.GetComponent<Animation>().Play();
		ShowThanksMessage();
	}
	
	/// <summary>
	/// When a game controller exists, its crushed count is subtracted from lives. For example, 10
	/// lives with 3 crushed leaves 7. The level is then restarted and data saved.
	/// </summary>
	void PurshaseDidFinish(){
		print("PurshaseDidFinish");
		MessageScript.didValid -= PurshaseDidFinish;
		GameObject gameObj = GameObject.Find("GameController");
		GameControllerScript gameC = gameObj != null ? gameObj.GetComponent<GameControllerScript>() : null;
		if(gameC != null) {
			int killCount = gameC.kiwiCrushedCount;
			UserData.instance.LifeCount -= killCount;
		}
		GameManager gManager = GameObject.Find("GameManager").GetComponent<GameManager>();
		if(gManager != null) {
			gManager.RestartLevel();
		}
		UserData.instance.Save();
	}
}
