/*
 * Connects the game to Google Play billing as a singleton kept across scenes: enabling initialises
 * billing and subscribes handlers, and disabling removes them. queryAllPurchases asks the store
 * for the seven known product ids, and each owned purchase returned is logged and passed to
 * ProcessGooglePurchase. That method checks the id and has a server validate the receipt. Only
 * after a positive answer does it consume the purchase, grant it through ShopScript or
 * RouletteManager, save the game and set the noad preference. Every other billing callback is
 * empty.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections;
using System.Collections.Generic;
using BraroRa;

public class GoogleIABEventListener : MonoSingleton<GoogleIABEventListener>
{
	/// <summary>
	/// Serves both as the list queried from the store and as the allow-list ProcessGooglePurchase
	/// checks product ids against.
	/// </summary>
	private string[] skus = new string[] { "zensaro.ddung.1", "zensaro.ddung.2", "zensaro.ddung.3", "zensaro.ddung.4", "zensaro.ddung.5", "zensaro.ddung.6", "zensaro.ddung.7" };
	private string skun = @"YOUR_GOOGLE_PLAY_LICENSE_KEY";
	
	void OnEnable()
	{
		GoogleIAB.setAutoVerifySignatures(true);
		GoogleIAB.init(skun);
		
		// Each += has a matching -= in OnDisable; without it a handler would stay on the static
		// event after this object is gone, or run twice after re-enabling.
		GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;
		EtceteraAndroidManager.alertButtonClickedEvent += alertButtonClickedEvent;
	}
	
	void OnDisable()
	{
		GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
		GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
		GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
		GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
		GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;
		EtceteraAndroidManager.alertButtonClickedEvent -= alertButtonClickedEvent;
	}

	#region Events
	void alertButtonClickedEvent( string text )
	{		
		// Reacts only to the button whose label equals the localized CONFIRM string; it restarts
		// time and closes whichever of the in-app, gold-pin and shop boards is open.
		if (text == StringBag.GetString("CONFIRM"))
		{
			Time.timeScale = 1.0f;
			if (MonoSingleton<DataSave>.inst.InAppBoard.activeSelf)
			{
				MonoSingleton<DataSave>.inst.InAppBoardOff();
			}
			if (MonoSingleton<DataSave>.inst.GoldPinBoard.activeSelf)
			{
				MonoSingleton<DataSave>.inst.GoldPinPopOff();
			}
			if (MonoSingleton<DataSave>.inst.ShopBoard.transform.Find("MainObject").gameObject.activeSelf)
			{
				MonoSingleton<DataSave>.inst.ShopBoard.GetComponent<ShopScript>().BackButtonClicked();
			}
		}
	}

	void billingSupportedEvent()
	{	
	}

	void billingNotSupportedEvent( string error )
	{
	}

	public void queryAllPurchases()
	{		
		GoogleIAB.queryInventory(skus);
	}

	/// <summary>
	/// The skus parameter hides the field inside this method and is not used.
	/// </summary>
	void queryInventorySucceededEvent( List<GooglePurchase> purchases, List<GoogleSkuInfo> skus )
	{
		Debug.Log(string.Format("* DDung, Purchases Count {0}", purchases.Count)); 
		foreach (var item in purchases)
		{
			Debug.Log(string.Format("* DDung, Purchase Info order id {0}, product id {1},  Name {2}, state {3}, json {4}, signature {5}", item.orderId, item.productId, item.packageName, item.purchaseState, item.originalJson, item.signature));
			
			Hashtable hash = new Hashtable();
			hash.Add("LogType", "PurchaseFromQueryInventory");
			hash.Add("UDID", SystemInfo.deviceUniqueIdentifier);
			hash.Add("receiptbase64", Utils.Base64UrlEncode(Encoding.UTF8.GetBytes(item.originalJson)));
			hash.Add("signaturebase64", Utils.Base64UrlEncode(Encoding.UTF8.GetBytes(item.signature)));
			Utils.SendLog(hash);
			
			// Because purchaseSucceededEvent is empty, this inventory query is the only path by
			// which a purchase gets granted.
			ProcessGooglePurchase(item);
		}
	}

	void queryInventoryFailedEvent( string error )
	{
	}

	void purchaseCompleteAwaitingVerificationEvent( string purchaseData, string signature )
	{
	}

	void purchaseSucceededEvent( GooglePurchase purchase )
	{
	}

	void purchaseFailedEvent( string error )
	{
	}

	void consumePurchaseSucceededEvent( GooglePurchase purchase )
	{
	}

	void consumePurchaseFailedEvent( string error )
	{
	}
	#endregion

	void Awake(){
		// This hides MonoSingleton's Awake, so its check is made here: a copy from a scene loaded
		// again goes before it listens.
		if (inst != this){
			DestroyImmediate(gameObject);
			return;
		}
		gameObject.SetActive(true);
	}
	void Start(){
		// Only the instance that passed the check in Awake reaches here and survives later scene
		// loads.
		DontDestroyOnLoad(this.gameObject);
	}

	void ProcessGooglePurchase(GooglePurchase purchase)
	{		
		string receiptBase64 = Utils.Base64UrlEncode(Encoding.UTF8.GetBytes(purchase.originalJson));
		string signatureBase64 = Utils.Base64UrlEncode(Encoding.UTF8.GetBytes(purchase.signature));
		string productID = purchase.productId;
		// A product id outside skus is logged and consumed with nothing granted, so it leaves the
		// inventory.
		if (Array.IndexOf(skus, purchase.productId) == -1)
		{
			Hashtable hash = new Hashtable();
			hash.Add("LogType", "PurchaseInvalid");
			hash.Add("UDID", SystemInfo.deviceUniqueIdentifier);
			hash.Add("receiptbase64", receiptBase64);
			hash.Add("signaturebase64", signatureBase64);
			Utils.SendLog(hash);
			
			GoogleIAB.consumeProduct(productID);
			return;
		}		
		
		Hashtable requestHash = new Hashtable();
		requestHash.Add("type", "receipt");
		requestHash.Add("receipt", purchase.originalJson);
		requestHash.Add("signature", purchase.signature);
		
		string validateData = string.Empty;
		
		try
		{
			// If encoding or encryption throws, validateData stays empty and the server call below
			// is skipped.
			validateData = string.Format("data={0}", Utils.EncryptAES(JSON.JsonEncode(requestHash), true));
		}
		catch (Exception e)
		{
			validateData = string.Empty;	
			
			Hashtable hash = new Hashtable();
			hash.Add("LogType", "PurchaseCrash1");
			hash.Add("UDID", SystemInfo.deviceUniqueIdentifier);
			hash.Add("receiptbase64", receiptBase64);
			hash.Add("signaturebase64", signatureBase64);
			hash.Add("errorbase64", Utils.Base64UrlEncode(Encoding.UTF8.GetBytes(e.Message)));
			Utils.SendLog(hash);
		}
		
		bool verified = false;
		string resultHeader = string.Empty, resultBody = string.Empty;
		if (validateData != string.Empty)
		{
			// Sends to the "galsafen" endpoint; by their position the arguments 2 and 5000 look
			// like a retry count and a timeout in milliseconds.
			bool connected = Utils.ReadWebString("galsafen", validateData, ref resultBody, ref resultHeader, true, 2, 5000);			
			if (connected == true)	// 네트워크 연결 되었으면 서버에 검사
			{
				try
				{
					Hashtable recvHash = JSON.JsonDecode(resultBody) as Hashtable;
					// A reply that is not a JSON object, lacks result, or holds text other than
					// true or false throws here and lands in the catch, leaving verified false.
					bool resbool = Convert.ToBoolean(recvHash["result"].ToString());
					if (resbool == false)
					{					
						Debug.Log("Invalid Receipt");
						// A server rejection consumes the purchase so it is not returned again,
						// and nothing is granted.
						GoogleIAB.consumeProduct(productID);
						return;
					}
					verified = true;
				}
				catch (Exception e)
				{
					Debug.Log(string.Format("Error [{0}]", e.Message));
					
					Hashtable hash = new Hashtable();
					hash.Add("LogType", "PurchaseCrash2");
					hash.Add("UDID", SystemInfo.deviceUniqueIdentifier);
					hash.Add("receiptbase64", receiptBase64);
					hash.Add("signaturebase64", signatureBase64);
					hash.Add("errorbase64", Utils.Base64UrlEncode(Encoding.UTF8.GetBytes(e.Message)));
					Utils.SendLog(hash);
				}
			}
		}

		// Failed encryption, no connection or an unreadable reply all return here without
		// consuming, so the purchase stays owned and the next inventory query processes it again.
		if (!verified)
		{
			return;
		}
		
		GoogleIAB.consumeProduct(productID);

		// zensaro.ddung.1 to .6 go to ShopScript as rubies. zensaro.ddung.7 is reported to
		// AppsFlyer with the price 0.99 and is granted through RouletteManager only while the
		// Roulette scene is loaded.
		switch (productID)
		{
			case "zensaro.ddung.1":
			case "zensaro.ddung.2":
			case "zensaro.ddung.3":
			case "zensaro.ddung.4":
			case "zensaro.ddung.5":
			case "zensaro.ddung.6":
				MonoSingleton<DataSave>.inst.ShopBoard.GetComponent<ShopScript>().SuccessBuyRuby(purchase.productId, purchase.orderId);
				break;
			case "zensaro.ddung.7":
				AppsFlyer.trackEvent(productID, "0.99");
				if (Application.loadedLevelName == "Roulette")
				{
					MonoSingleton<RouletteManager>.inst.GetRoulettePurchased(purchase.productId, purchase.orderId);
				}
				break;
			default:
				Debug.Log("! DDung: Invalid product id received!!!!!!!");		
        		break;
        }

		GoogleIAB.consumeProduct(productID);
		// Known and unknown ids alike reach this save and set noad to 1.
		MonoSingleton<DataSave>.inst.GameSave();
		PlayerPrefs.SetInt("noad", 1);
	}	
}
