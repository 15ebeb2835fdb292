/*
 * Exercises the shop popup that StoreScene.Load puts into a given level with a given ruby count.
 * Open clicks the open button and runs the 0.5 s open tween. Tests then click buttons by path and
 * read results from DataSave, PlayerPrefs, CurrentITEM and the shop's text meshes. Tests that
 * check two setups call Host.Reset between them so the second starts on a fresh engine. Prices
 * depend on the level: the same item and package cost twice as much outside Store.
 */
using BraroRa;
using UnityEngine;
using Xunit;

public class ShopTest : GameTest
{
	/// <summary>
	/// Path prefixes for the item and package contents.
	/// </summary>
	const string Item = "MainObject/Content/Item_New/";
	const string Set = "MainObject/Content/Set/";

	// The shop in that level, opened as its button does, the open tween run.
	static GameObject Open(int rubies, string level = "Store")
	{
		ShopScript cShop = StoreScene.Load(rubies, level);
		cShop.OpenButtonClicked();
		Host.Run(0.5f);
		return cShop.gameObject;
	}

	static bool Active(GameObject shop, string path)
	{
		return S.Find(shop, path).activeSelf;
	}

	static string Text(GameObject shop, string path)
	{
		return S.Get<tk2dTextMesh>(shop, path).text;
	}

	[Fact]
	public void OpenShowsGoldTabsShowTheirContentBackClosesPopupThenShop()
	{
		GameObject shop = Open(0);
		Assert.True(Active(shop, "MainObject"));
		Assert.True(Active(shop, "Back"));
		Assert.Equal(Vector3.one, S.Find(shop, "MainObject").transform.localScale);
		// Gold is clicked again last; i % 4 maps step 4 back to tab 0.
		string[] tabs = { "Gold", "Ruby", "Item", "Set", "Gold" };
		// The Ruby tab shows Ruby_TW, the content for the TW language that Load saves.
		string[] contents = { "Gold", "Ruby_TW", "Item_New", "Set", "Gold" };
		for (int i = 0; i < tabs.Length; i++)
		{
			if (i > 0)
			{
				S.Click(shop, "MainObject/Tab/" + tabs[i]);
			}
			for (int j = 0; j < 4; j++)
			{
				tk2dUIToggleButton cToggle = S.Get<tk2dUIToggleButton>(shop, "MainObject/Tab/" + tabs[j]);
				// The chosen tab is on and disabled, the others are off and enabled, and only its
				// content is active; at i 2 only Item is on and Item_New is shown.
				Assert.Equal(i % 4 == j, cToggle.IsOn);
				Assert.Equal(i % 4 != j, cToggle.enabled);
				Assert.Equal(i % 4 == j, Active(shop, "MainObject/Content/" + contents[j]));
			}
		}

		S.Click(shop, "MainObject/Tab/Item");
		// Before any category is chosen, the products are the first category's.
		S.Click(shop, Item + "SubInfos/3ITEM/2");
		Assert.True(S.Get<tk2dUIToggleButton>(shop, Item + "Category/0").IsOn);
		// Product 2 of the first category costs 10.
		Assert.Equal("10", Text(shop, Item + "BuyPopup/Ruby/Number"));
		// Back first closes the buy popup, before a category is chosen.
		shop.GetComponent<ShopScript>().BackButtonClicked();
		S.Click(shop, Item + "Category/3");
		S.Click(shop, Item + "SubInfos/3ITEM/2");
		Assert.True(Active(shop, Item + "BuyPopup"));
		Assert.False(S.Get<tk2dUIToggleButton>(shop, Item + "Category/0").IsOn);
		// Back steps out one layer at a time: first the popup, then the shop's Back object, and
		// the main object hides after the 0.5 s close.
		shop.GetComponent<ShopScript>().BackButtonClicked();
		Assert.False(Active(shop, Item + "BuyPopup"));
		Assert.True(Active(shop, "Back"));
		shop.GetComponent<ShopScript>().BackButtonClicked();
		Assert.False(Active(shop, "Back"));
		Host.Run(0.5f);
		Assert.False(Active(shop, "MainObject"));
	}

	[Fact]
	public void GoldCostsRubiesOrOpensTheRubyTab()
	{
		GameObject shop = Open(20);
		S.Click(shop, "MainObject/Content/Gold/1");
		// Gold product 1 gives 10000 gold for 10 rubies: 20 - 10 = 10.
		Assert.Equal(10000, DataSave.inst.Money);
		Assert.Equal(10, DataSave.inst.Ruby);

		Host.Reset();
		shop = Open(5);
		// With 5 rubies nothing is paid and the Ruby tab opens instead.
		S.Click(shop, "MainObject/Content/Gold/1");
		Assert.Equal(0, DataSave.inst.Money);
		Assert.Equal(5, DataSave.inst.Ruby);
		Assert.True(Active(shop, "MainObject/Content/Ruby_TW"));
		Assert.False(Active(shop, "MainObject/Content/Gold"));
	}

	// Category 3, product 2: 5 of item 3.
	static void BuyItem(GameObject shop, string price)
	{
		S.Click(shop, "MainObject/Tab/Item");
		S.Click(shop, Item + "Category/3");
		S.Click(shop, Item + "SubInfos/3ITEM/2");
		Assert.Equal(price, Text(shop, Item + "BuyPopup/Ruby/Number"));
		S.Click(shop, Item + "BuyPopup/BtnPinkmini");
	}

	[Fact]
	public void ItemBuyAddsFiveForTwentyFiveInStoreAndFiftyElsewhere()
	{
		// ITEM3 starts at 2, so five more give 7 in the prefs, the bar and the category count, and
		// 30 - 25 leaves 5 rubies.
		PlayerPrefs.SetInt("ITEM3", 2);
		GameObject shop = Open(30);
		BuyItem(shop, "25");
		Assert.Equal(7, PlayerPrefs.GetInt("ITEM3", 0));
		Assert.Equal(7, CurrentITEM.inst.GetItem(3));
		Assert.Equal("7", Text(shop, Item + "Category/3/Count"));
		Assert.Equal(5, DataSave.inst.Ruby);

		Host.Reset();
		shop = Open(60, "GameScene");
		BuyItem(shop, "50");
		// After the reset ITEM3 reads 5, so the earlier 2 did not carry over; 60 - 50 leaves 10.
		Assert.Equal(5, PlayerPrefs.GetInt("ITEM3", 0));
		Assert.Equal(10, DataSave.inst.Ruby);
	}

	[Fact]
	public void PackageCostsFiftyFiveInStoreGivesItemsOnceAndDoubleElsewhere()
	{
		GameObject shop = Open(110);
		S.Click(shop, "MainObject/Tab/Set");
		// The list's first entry is read only after a frame has run.
		Host.Step();
		Assert.Equal("55", Text(shop, Set + "ScrollArea/Container/0/Ruby/Number"));
		// Counts before buying, for ITEM0, 3, 4 and 1 in that order.
		int[] before = { PlayerPrefs.GetInt("ITEM0", 0), PlayerPrefs.GetInt("ITEM3", 0), PlayerPrefs.GetInt("ITEM4", 0), PlayerPrefs.GetInt("ITEM1", 0) };
		S.Click(shop, Set + "ScrollArea/Container/0");
		Assert.Equal("55", Text(shop, Set + "Btn/Ruby/Number"));
		tk2dUIItem cBuy = S.Get<tk2dUIItem>(shop, Set + "Btn/BtnPinkmini");
		cBuy.Click();
		// A second tap that reaches the handler after the popup closed.
		shop.SendMessage("SetItemPopupBuyClicked", cBuy);
		// The package adds 5 each of items 0, 3 and 4, leaves item 1, and charges once despite two
		// taps: 110 - 55 = 55, with the popup closed.
		Assert.Equal(before[0] + 5, PlayerPrefs.GetInt("ITEM0", 0));
		Assert.Equal(before[1] + 5, PlayerPrefs.GetInt("ITEM3", 0));
		Assert.Equal(before[2] + 5, PlayerPrefs.GetInt("ITEM4", 0));
		Assert.Equal(before[3], PlayerPrefs.GetInt("ITEM1", 0));
		Assert.Equal(55, DataSave.inst.Ruby);
		Assert.False(Active(shop, Set + "Btn"));

		Host.Reset();
		shop = Open(0, "GameScene");
		Host.Step();
		// Outside Store the same package shows 110.
		Assert.Equal("110", Text(shop, Set + "ScrollArea/Container/0/Ruby/Number"));
	}

	[Fact]
	public void RubyOfflineShowsNetworkAlertOnlineBillingUnpaidAddsNothing()
	{
		GameObject shop = Open(0);
		S.Click(shop, "MainObject/Tab/Ruby");
		// Offline, a Ruby product tap raises the network alert instead of buying.
		Application.internetReachability = NetworkReachability.NotReachable;
		S.Click(shop, "MainObject/Content/Ruby_TW/1");
		Assert.Equal(Lang.Get("NETWORK_ERROR"), EtceteraAndroid.AlertMessage);
		Assert.Equal(Lang.Get("CONFIRM"), EtceteraAndroid.AlertButton);

		Host.Reset();
		shop = Open(0);
		S.Click(shop, "MainObject/Tab/Ruby");
		S.Click(shop, "MainObject/Content/Ruby_TW/1");
		// Online, after 0.5 s no alert shows, the receive popup stays hidden and no rubies arrive.
		Host.Run(0.5f);
		Assert.Null(EtceteraAndroid.AlertMessage);
		Assert.False(Active(shop, "ReceiveRubyPopup"));
		Assert.Equal(0, DataSave.inst.Ruby);
	}
}
