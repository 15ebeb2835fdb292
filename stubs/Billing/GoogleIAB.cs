// Stand-in for Prime31's Google Play billing plug-in (GoogleIAB): not rebuilt. It answers unpaid:
// a purchase fails, and the inventory holds a purchase only where a test's own call put one.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GooglePurchase
{
	public string orderId;
	public string productId;
	public string packageName;
	public int purchaseState;
	public string originalJson;
	public string signature;
}

public class GoogleSkuInfo
{
	public string productId;
}

public static class GoogleIAB
{
	static readonly List<GooglePurchase> cOwned_ = new List<GooglePurchase>();

	static GoogleIAB()
	{
		Host.Resetting += () => cOwned_.Clear();
	}

	//==================A test's own calls================
	public static void AddOwnedPurchase(GooglePurchase purchase)
	{
		cOwned_.Add(purchase);
	}

	public static bool IsOwned(string productId)
	{
		return cOwned_.Exists(p => p.productId == productId);
	}
	//==================A test's own calls end================

	public static void init(string publicKey)
	{
		// Ignores the key and raises billingSupportedEvent synchronously, before init returns, and
		// never billingNotSupportedEvent; the plug-in answers later from the device, so here a
		// handler attached after init misses the event.
		GoogleIABManager.Raise(GoogleIABManager.billingSupportedEvent);
	}

	/// <summary>
	/// Empty in this stub: no signature is checked, whatever the argument.
	/// </summary>
	public static void setAutoVerifySignatures(bool shouldVerify)
	{
	}

	public static void queryInventory(string[] skus)
	{
		List<GoogleSkuInfo> cSkus = new List<GoogleSkuInfo>();
		foreach (string sku in skus)
		{
			GoogleSkuInfo cInfo = new GoogleSkuInfo();
			cInfo.productId = sku;
			cSkus.Add(cInfo);
		}
		// Each requested sku comes back with productId alone, whether the store has it or not; the
		// plug-in's GoogleSkuInfo also carries store details such as price and title.
		GoogleIABManager.Raise(GoogleIABManager.queryInventorySucceededEvent, new List<GooglePurchase>(cOwned_), cSkus);
	}

	public static void purchaseProduct(string sku)
	{
		Debug.Log("GoogleIAB: purchase of " + sku + " not paid");
		GoogleIABManager.Raise(GoogleIABManager.purchaseFailedEvent, "not paid");
	}

	public static void consumeProduct(string sku)
	{
		GooglePurchase cPurchase = cOwned_.Find(p => p.productId == sku);
		if (cPurchase == null)
		{
			GoogleIABManager.Raise(GoogleIABManager.consumePurchaseFailedEvent, "not owned: " + sku);
			return;
		}
		cOwned_.Remove(cPurchase);
		GoogleIABManager.Raise(GoogleIABManager.consumePurchaseSucceededEvent, cPurchase);
	}
}

public static class GoogleIABManager
{
	public static Action billingSupportedEvent;
	public static Action<string> billingNotSupportedEvent;
	public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
	public static Action<string> queryInventoryFailedEvent;
	public static Action<string, string> purchaseCompleteAwaitingVerificationEvent;
	public static Action<GooglePurchase> purchaseSucceededEvent;
	public static Action<string> purchaseFailedEvent;
	public static Action<GooglePurchase> consumePurchaseSucceededEvent;
	public static Action<string> consumePurchaseFailedEvent;

	internal static void Raise(Action cEvent)
	{
		if (cEvent != null) cEvent();
	}

	internal static void Raise<T>(Action<T> cEvent, T value)
	{
		if (cEvent != null) cEvent(value);
	}

	internal static void Raise<T1, T2>(Action<T1, T2> cEvent, T1 value1, T2 value2)
	{
		if (cEvent != null) cEvent(value1, value2);
	}
}
