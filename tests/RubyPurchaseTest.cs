/*
 * Tests how the shop handles owned purchases. A pack whose receipt the server accepts is consumed,
 * and a popup shows its rubies until its button credits and saves them; refused, unknown and
 * unchecked purchases give nothing. The roulette spin product sets five spins only in the roulette
 * level, and the network alert closes the in-app board. Own builds a purchase and puts it in the
 * owned list, and RubyPack and SpinProduct read private fields by reflection.
 */
using System;
using System.Collections;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;
using Xunit;

public class RubyPurchaseTest : ServerTest
{
	// An owned purchase, its receipt accepted by the server where asked.
	GooglePurchase Own(string productId, bool accepted)
	{
		// The order id and signature come from the product id, so each product's purchase is
		// distinct.
		GooglePurchase purchase = new GooglePurchase { orderId = "GPA." + productId, productId = productId, packageName = "game",
			originalJson = "{\"productId\":\"" + productId + "\"}", signature = "sig-" + productId };
		if (accepted)
		{
			Server.AcceptReceipt(purchase.originalJson);
		}
		GoogleIAB.AddOwnedPurchase(purchase);
		return purchase;
	}

	// The product id of the shop's ruby pack at index.
	static string RubyPack(ShopScript shop, int index)
	{
		// The shop's private product list; the sName_ field of each entry is its product id.
		object pack = ((IList)typeof(ShopScript).GetField("cRubyProductInfoList_", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(shop))[index];
		return (string)pack.GetType().GetField("sName_").GetValue(pack);
	}

	// The last id of the billing listener's list: the roulette's spin product.
	static string SpinProduct()
	{
		// The spin product is the last id in the listener's private list.
		string[] skus = (string[])typeof(GoogleIABEventListener).GetField("skus", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(GoogleIABEventListener.inst);
		return skus[skus.Length - 1];
	}

	// The roulette's count sprites and spin-plus board, awake.
	static RouletteManager Roulette()
	{
		GameObject root = S.Root("Roulette", "SpinPlus/Money/USD", "SpinPlus/Money/HKD", "SpinPlus/Money/TWD",
			"Spin/SYSFONT/TEXT:SysFontText", "Spin:tk2dTextMesh", "MoreBuy/SYSFONT", "MoreBuy:tk2dSprite", "SpinBtn/SYSFONT",
			"SpinBtn:tk2dSprite", "Count0:tk2dSprite", "Count1:tk2dSprite");
		RouletteManager roulette = root.AddComponent<RouletteManager>();
		roulette.SpinPlus = S.Find(root, "SpinPlus");
		roulette.SpinText = S.Get<tk2dTextMesh>(root, "Spin");
		roulette.MoreBuy = S.Get<tk2dSprite>(root, "MoreBuy");
		roulette.SpinBtn = S.Get<tk2dSprite>(root, "SpinBtn");
		roulette.RCount = new[] { S.Get<tk2dSprite>(root, "Count0"), S.Get<tk2dSprite>(root, "Count1") };
		root.SetActive(true);
		return roulette;
	}

	[Fact]
	public void AcceptedSecondPackShowsRewardThenCreditsOnceAndSaves()
	{
		ShopScript shop = StoreScene.Load(0);
		DataSave.inst.Money = 70;
		string pack = RubyPack(shop, 1);
		Own(pack, true);
		// Opening the ruby tab queries the owned purchases.
		shop.OpenRubyShopClicked();
		Host.Run(0.5f);

		// The purchase is consumed and the popup shows 160 rubies, but the rubies come only with
		// the button; noad and the 70 gold are already saved.
		Assert.False(GoogleIAB.IsOwned(pack));
		GameObject popup = S.Find(shop.gameObject, "ReceiveRubyPopup");
		Assert.True(popup.activeSelf);
		Assert.Equal(string.Format(BraroRa.Lang.Get("INAPP_REWARD"), 160), S.Get<SysFontText>(popup, "Message/Text").Text);
		Assert.Equal(0, DataSave.inst.Ruby);
		Assert.Equal(1, PlayerPrefs.GetInt("noad", 0));
		Assert.Equal(70, PlayerPrefs.GetInt("Money", 0));

		S.Click(popup, "BtnPinkmini");
		Assert.False(popup.activeSelf);
		Assert.Equal(160, DataSave.inst.Ruby);
		Assert.Equal(160, PlayerPrefs.GetInt("Ruby", 0));

		// Switching tabs queries again, and the consumed purchase is not credited a second time.
		S.Click(shop.gameObject, "MainObject/Tab/Gold");
		S.Click(shop.gameObject, "MainObject/Tab/Ruby");
		Host.Run(0.5f);
		Assert.False(popup.activeSelf);
		Assert.Equal(160, DataSave.inst.Ruby);
	}

	[Fact]
	public void RefusedUnknownAndUncheckedPurchasesGiveNoRubies()
	{
		ShopScript shop = StoreScene.Load(0);
		GameObject popup = S.Find(shop.gameObject, "ReceiveRubyPopup");
		string pack = RubyPack(shop, 1);
		// A refused pack and an accepted product that is not a pack are both consumed without
		// reward, and noad stays 0.
		Own(pack, false);
		GooglePurchase other = Own("other.product", true);
		shop.OpenRubyShopClicked();
		Host.Run(0.5f);
		Assert.False(GoogleIAB.IsOwned(pack));
		Assert.False(GoogleIAB.IsOwned("other.product"));
		Assert.False(popup.activeSelf);
		Assert.Equal(0, PlayerPrefs.GetInt("noad", 0));
		// The server logs the unknown product as PurchaseInvalid with its receipt in base64url
		// form, polled here for up to 5 s.
		string receipt = BraroRa.Utils.Base64UrlEncode(Encoding.UTF8.GetBytes(other.originalJson));
		DateTime end = DateTime.Now.AddSeconds(5);
		while (!Server.Logs.Exists(l => (string)l["LogType"] == "PurchaseInvalid" && (string)l["receiptbase64"] == receipt) && DateTime.Now < end)
		{
			Thread.Sleep(20);
		}
		Assert.Contains(Server.Logs, l => (string)l["LogType"] == "PurchaseInvalid" && (string)l["receiptbase64"] == receipt);

		// No server set, then a server that does not answer: the purchase waits, still owned.
		Own(pack, true);
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
		S.Click(shop.gameObject, "MainObject/Tab/Gold");
		S.Click(shop.gameObject, "MainObject/Tab/Ruby");
		Assert.True(GoogleIAB.IsOwned(pack));
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server.Url);
		// With the server disposed, the check gets no answer.
		Server.Dispose();
		S.Click(shop.gameObject, "MainObject/Tab/Gold");
		S.Click(shop.gameObject, "MainObject/Tab/Ruby");
		Host.Run(0.5f);
		Assert.True(GoogleIAB.IsOwned(pack));
		Assert.False(popup.activeSelf);
		Assert.Equal(0, DataSave.inst.Ruby);
	}

	[Fact]
	public void SpinProductSetsFiveSpinsOnlyInTheRoulette()
	{
		// In the Roulette level the spin product is consumed and sets 5 spins, shown as "5b" with
		// the spin-plus board hidden.
		ShopScript shop = StoreScene.Load(0, "Roulette");
		RouletteManager roulette = Roulette();
		string spin = SpinProduct();
		Own(spin, true);
		shop.OpenRubyShopClicked();
		Assert.False(GoogleIAB.IsOwned(spin));
		Assert.Equal(5, DataSave.inst.RouletteCount);
		Assert.Equal("5b", roulette.RCount[0].CurrentSprite.name);
		Assert.False(roulette.SpinPlus.activeSelf);

		// In the Store level the spin product is still consumed, but the count stays 0.
		Host.Reset();
		shop = StoreScene.Load(0);
		Roulette();
		Own(SpinProduct(), true);
		shop.OpenRubyShopClicked();
		Assert.False(GoogleIAB.IsOwned(spin));
		Assert.Equal(0, DataSave.inst.RouletteCount);
	}

	[Fact]
	public void AlertConfirmUnpausesAndClosesTheInAppBoard()
	{
		// The ruby tab's inventory query wakes the billing listener.
		StoreScene.Load(0).OpenRubyShopClicked();
		GameObject board = S.Root("InAppBoard");
		InAppBoard inApp = board.AddComponent<InAppBoard>();
		inApp.RubyBtn = new GameObject[0];
		S.Button(board, "ruby5", board, "ruby5");
		DataSave.inst.InAppBoard = board;
		DataSave.inst.GoldPinBoard = S.Root("GoldPinBoard");
		DataSave.inst.ItemBoard = new GameObject("ItemBoard");
		board.SetActive(true);
		// Activating the board pauses time.
		Assert.Equal(0f, Time.timeScale);

		// With no network, a ruby button shows the NETWORK_ERROR alert; confirming it sets time
		// back to 1 and hides the board.
		Application.internetReachability = NetworkReachability.NotReachable;
		S.Click(board, "ruby5");
		Assert.Equal(BraroRa.Lang.Get("NETWORK_ERROR"), EtceteraAndroid.AlertMessage);
		EtceteraAndroid.PressAlertButton();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(board.activeSelf);
	}
}
