using UnityEngine;

/// <summary>
/// The shop popup and the item bar, built as Unity loads them, for the scenes that hold them.
/// </summary>
public static class StoreScene
{
	/// <summary>
	/// Every object ShopScript.Start looks up, its buttons wired to its handlers. Not activated.
	/// </summary>
	public static GameObject Shop()
	{
		GameObject shop = S.Root("Shop", "Back", "MainObject/Title/Text:SysFontText", "MainObject/RubyPopup",
			"ReceiveRubyPopup/Message/Text:SysFontText", "ReceiveRubyPopup/BtnPinkmini/BtnTEXT:tk2dSprite", "NoCreditCardInfo");
		string[] tabs = { "Gold", "Ruby", "Item", "Set" };
		foreach (string tab in tabs)
		{
			S.Path(shop, "MainObject/Tab/" + tab + "/Title/Text:SysFontText");
			S.Path(shop, "MainObject/Tab/" + tab + ":tk2dUIToggleButton");
			S.Button(shop, "MainObject/Tab/" + tab, shop, tab + "TabClicked");
		}
		for (int i = 0; i < 4; i++)
		{
			S.Button(shop, "MainObject/Content/Gold/" + i, shop, "BuyGold");
		}
		foreach (string ruby in new[] { "Ruby_TW", "Ruby_HK" })
		{
			S.Path(shop, "MainObject/Content/" + ruby + "/NoCreditCard");
			for (int i = 0; i < 6; i++)
			{
				S.Button(shop, "MainObject/Content/" + ruby + "/" + i, shop, "BuyRuby");
			}
		}
		string item = "MainObject/Content/Item_New/";
		S.Path(shop, item + "Star");
		BuyPopup(shop, item + "BuyPopup/", "BtnPinkmini/CaptionImage");
		S.Path(shop, item + "BuyPopup/Icon/ItemCOUNT:tk2dTextMesh");
		S.Path(shop, item + "BuyPopup/Icon:tk2dSprite");
		S.Button(shop, item + "BuyPopup/BtnPinkmini", shop, "BuyItemClicked");
		S.Find(shop, item + "BuyPopup").SetActive(false);
		for (int i = 0; i < 8; i++)
		{
			S.Path(shop, item + "Category/" + i + "/Count:tk2dTextMesh");
			S.Path(shop, item + "Category/" + i + ":tk2dUIToggleButton");
			S.Button(shop, item + "Category/" + i, shop, "ItemTypeClicked");
			S.Path(shop, item + "SubInfos/" + i + "ITEM/ITEM_INFO_BOX/Text:SysFontText");
			for (int j = 1; j <= 6; j++)
			{
				string product = item + "SubInfos/" + i + "ITEM/" + j;
				S.Path(shop, product + "/Icon/ItemCOUNT:tk2dTextMesh");
				S.Path(shop, product + "/Ruby/Number/NumberS:tk2dTextMesh");
				S.Path(shop, product + "/Ruby/Number:tk2dTextMesh");
				S.Path(shop, product + ":tk2dUIItem");
			}
		}
		string set = "MainObject/Content/Set/";
		S.Path(shop, set + "ScrollArea/Container");
		S.Path(shop, set + "ScrollArea:tk2dUIScrollableArea");
		BuyPopup(shop, set + "Btn/", "BtnPinkmini/Sprite0");
		S.Path(shop, set + "Btn/Black/Gold/Icon/ItemCOUNT:tk2dTextMesh");
		S.Button(shop, set + "Btn/BtnPinkmini", shop, "SetItemPopupBuyClicked");
		S.Button(shop, set + "Btn/Exit", shop, "SetItemPopupExitClicked");
		S.Path(shop, set + "SetTemplate/Name/Text:SysFontText");
		S.Path(shop, set + "SetTemplate/Ruby/Number/NumberS:tk2dTextMesh");
		S.Path(shop, set + "SetTemplate/Ruby/Number:tk2dTextMesh");
		S.Path(shop, set + "SetTemplate/Icons/Gold/Count:tk2dTextMesh").transform.parent.gameObject.SetActive(false);
		for (int i = 0; i < 8; i++)
		{
			S.Path(shop, set + "Btn/Black/" + i + "/Icon/ItemCOUNT:tk2dTextMesh");
			S.Path(shop, set + "SetTemplate/Icons/" + i + "/Count:tk2dTextMesh").transform.parent.gameObject.SetActive(false);
		}
		for (int i = 0; i < 4; i++)
		{
			S.Path(shop, set + "SetTemplate/Plus/" + i).SetActive(false);
		}
		S.Button(shop, set + "SetTemplate", shop, "SetItemButtonClicked");
		S.Find(shop, set + "SetTemplate").SetActive(false);
		S.Find(shop, set + "Btn").SetActive(false);
		S.Button(shop, "ReceiveRubyPopup/BtnPinkmini", shop, "ReceiveGetRuby");
		shop.AddComponent<ShopScript>();
		return shop;
	}

	// A buy popup's caption sprite with its text child, price with its shadow and confirmation text.
	static void BuyPopup(GameObject shop, string popup, string caption)
	{
		S.Path(shop, popup + caption + "/SYSFONT");
		S.Path(shop, popup + caption + ":tk2dSprite");
		S.Path(shop, popup + "Ruby/Number/NumberS:tk2dTextMesh");
		S.Path(shop, popup + "Ruby/Number:tk2dTextMesh");
		S.Path(shop, popup + "ConfirmMessage/Text:SysFontText");
	}

	/// <summary>
	/// The item bar: eight count texts, slot buttons "0" to "7", help objects, the info text, the
	/// background and the star. Not activated.
	/// </summary>
	public static CurrentITEM ItemBar()
	{
		GameObject bar = S.Root("CurrentITEM", "ItemBG", "Star", "Info/SYSFONT/TEXT:SysFontText", "Info:tk2dTextMesh");
		CurrentITEM cBar = bar.AddComponent<CurrentITEM>();
		cBar.m_CurrentItemText = new tk2dTextMesh[8];
		cBar.Select_Item = new tk2dUIItem[8];
		cBar.Help_ITEM = new GameObject[8];
		for (int i = 0; i < 8; i++)
		{
			cBar.m_CurrentItemText[i] = S.Add<tk2dTextMesh>(bar, "Count" + i);
			S.Path(bar, "Slots/" + i + ":tk2dSprite");
			cBar.Select_Item[i] = S.Add<tk2dUIItem>(bar, "Slots/" + i);
			cBar.Help_ITEM[i] = S.Path(bar, "Help" + i);
			cBar.Help_ITEM[i].SetActive(false);
		}
		cBar.ItemBG = S.Find(bar, "ItemBG");
		cBar.m_Star = S.Find(bar, "Star");
		cBar.ITEM_InfoText = S.Get<tk2dTextMesh>(bar, "Info");
		return cBar;
	}

	/// <summary>
	/// Level "Store" with the counters, the kept managers, the item bar and the shop, awake; the
	/// first frame has run the shop's Start.
	/// </summary>
	public static ShopScript Load(int rubies, string level = "Store")
	{
		// The managers kept from splash, started there before the level loads.
		SplashScene.KeptManagers();
		Host.Step();
		Application.LoadLevel(level);
		PlayerPrefs.SetString("sLang_", "TW");
		S.Counters(rubies);
		CurrentITEM bar = ItemBar();
		GameObject shop = Shop();
		bar.gameObject.SetActive(true);
		shop.SetActive(true);
		Host.Step();
		return shop.GetComponent<ShopScript>();
	}
}
