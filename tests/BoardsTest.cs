/*
 * Tests the ruby and item purchase boards by building their object trees by hand with the S
 * helpers, wiring the scripts' fields as the inspector would, and clicking buttons through their
 * click messages. Scene makes the in-app board, the counters and an inactive item board that
 * DataSave holds. The buy tests also open the item bar and item board, so both views of each item
 * count can be checked after a buy. Host.Run drives time where a tween must finish.
 */
using UnityEngine;
using Xunit;

public class BoardsTest : GameTest
{
	/// <summary>
	/// The current test's in-app board, kept so tests can check whether a buy opened or closed it.
	/// </summary>
	GameObject inApp_;

	// The in-app board (made first: it closes before DataSave goes), counters, item board (inactive).
	ItemBoardManager Scene(int rubies)
	{
		inApp_ = S.Root("InAppBoard");
		InAppBoard cInApp = inApp_.AddComponent<InAppBoard>();
		cInApp.RubyBtn = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			string sPack = new[] { "5", "50", "100", "250", "500" }[i];
			// Buttons Ruby5 to Ruby500 send ruby5 to ruby500 to the board, and RubyBtn keeps them
			// in that order.
			cInApp.RubyBtn[i] = S.Button(inApp_, "Ruby" + sPack, inApp_, "ruby" + sPack).gameObject;
		}
		S.Button(inApp_, "Exit", inApp_, "InAppExit");
		PlayerPrefs.SetInt("iTutoItemReceived", 1);
		// The counters start with the given rubies and are pointed at this in-app board, which the
		// gold and buy tests expect to open when rubies run short.
		S.Counters(rubies).InAppBoard = inApp_;

		GameObject board = S.Root("ItemBoard", "Star");
		ItemBoardManager cItems = board.AddComponent<ItemBoardManager>();
		cItems.m_CurrentItemText = new tk2dTextMesh[8];
		cItems.m_ItemInfoText = new tk2dTextMesh[8];
		tk2dUIToggleButtonGroup cGroup = cItems.m_ToggleGroup = S.Add<tk2dUIToggleButtonGroup>(board, "Toggles");
		cGroup.ToggleBtns = new tk2dUIToggleButton[8];
		for (int i = 0; i < 8; i++)
		{
			cItems.m_CurrentItemText[i] = S.Add<tk2dTextMesh>(board, "Count" + i);
			cItems.m_ItemInfoText[i] = S.Add<tk2dTextMesh>(board, "Info" + i);
			cGroup.ToggleBtns[i] = S.Add<tk2dUIToggleButton>(board, "Toggles/" + i);
		}
		cItems.m_Star = S.Find(board, "Star").transform;
		DataSave.inst.ItemBoard = board;
		return cItems;
	}

	[Fact]
	public void InAppRubyButtonBuysUnpaidWarnsOfflineAndExitCloses()
	{
		Scene(0);
		DataSave.inst.InAppBoardOn();
		// Opening the in-app board pauses time; leaving by Exit sets timeScale back to 1.
		Assert.Equal(0f, Time.timeScale);

		int iUnpaid = 0;
		System.Action<string> cUnpaid = e => iUnpaid++;
		GoogleIABManager.purchaseFailedEvent += cUnpaid;
		S.Click(inApp_, "Ruby50");
		Application.internetReachability = NetworkReachability.NotReachable;
		S.Click(inApp_, "Ruby5");
		GoogleIABManager.purchaseFailedEvent -= cUnpaid;
		// Only the Ruby50 tap, made while online, reached a purchase and failed unpaid; the
		// offline Ruby5 tap only shows the network error alert, and no rubies are credited.
		Assert.Equal(1, iUnpaid);
		Assert.Equal(StringBag.GetString("NETWORK_ERROR"), EtceteraAndroid.AlertMessage);
		Assert.Equal(0, DataSave.inst.Ruby);

		S.Click(inApp_, "Exit");
		Assert.False(inApp_.activeSelf);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void Ruby50CreditsSixtyAndClosesWhenItsTweenEnds()
	{
		Scene(0);
		DataSave.inst.InAppBoardOn();
		// A completed 50 pack credits 60 rubies; the board stays open until its closing tween ends
		// within half a second.
		inApp_.GetComponent<InAppBoard>().getruby50("order");
		Assert.Equal(60, DataSave.inst.Ruby);
		Assert.True(inApp_.activeSelf);
		Host.Run(0.5f);
		Assert.False(inApp_.activeSelf);
		Assert.Equal(1f, Time.timeScale);

		// Over the item board, time stays paused.
		DataSave.inst.ItemBoard.SetActive(true);
		DataSave.inst.InAppBoardOn();
		inApp_.GetComponent<InAppBoard>().getruby50("order");
		Host.Run(0.5f);
		Assert.False(inApp_.activeSelf);
		Assert.Equal(0f, Time.timeScale);
	}

	static GameObject GoldBoard()
	{
		GameObject board = S.Root("GoldBoard");
		MoneyBuyBoard cBoard = board.AddComponent<MoneyBuyBoard>();
		cBoard.MoneyBtn = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			cBoard.MoneyBtn[i] = S.Button(board, "" + i, board, "gold" + i).gameObject;
		}
		board.SetActive(true);
		return board;
	}

	[Fact]
	public void Gold1TradesTenRubiesThenClosesAndHidesCoins()
	{
		Scene(10);
		GameObject board = GoldBoard();
		S.Click(board, "1");
		// Gold button 1 trades all 10 rubies for 10000 money, closes the board and hides the coin
		// under the money counter.
		Assert.Equal(10000, DataSave.inst.Money);
		Assert.Equal(0, DataSave.inst.Ruby);
		Assert.False(board.activeSelf);
		Assert.False(MoneyInfo.inst.transform.Find("Coin(Clone)").gameObject.activeSelf);
	}

	[Fact]
	public void GoldShortOfRubiesOpensInAppAndIgnoresASecondTap()
	{
		Scene(5);
		GameObject board = GoldBoard();
		S.Click(board, "1");
		// With 5 rubies, too few for gold 1's 10, the in-app board opens; the tap on gold 0 made
		// while it is open changes nothing.
		Assert.True(inApp_.activeSelf);
		S.Click(board, "0");
		Assert.Equal(5, DataSave.inst.Ruby);
	}

	// Three buys with rubies for two: two at full price, then the in-app board; both views refresh.
	void BuyThrice(GameObject board, int price, int[] slots, int[] counts)
	{
		for (int n = 1; n <= 3; n++)
		{
			board.SetActive(true);
			S.Click(board, "Buy");
			int iBought = n < 3 ? n : 2;
			// Traced with price 20 from 45 rubies: 25 after the first buy, 5 after the second; the
			// third finds 5 too few, so rubies stay 5, the counts stay at two buys, and the buy
			// board stays open under the in-app board.
			Assert.Equal(5 + (2 - iBought) * price, DataSave.inst.Ruby);
			Assert.Equal(n == 3, board.activeSelf);
			Assert.Equal(n == 3, inApp_.activeSelf);
			for (int i = 0; i < slots.Length; i++)
			{
				string sCount = "" + iBought * counts[i];
				Assert.Equal(sCount, ItemBoardManager.inst.m_CurrentItemText[slots[i]].text);
				Assert.Equal(sCount, CurrentITEM.inst.m_CurrentItemText[slots[i]].text);
			}
		}
	}

	// The item bar and item board open; a buy board with sprites A, B, C.
	GameObject BuyBoard<T>(int rubies) where T : Component
	{
		Scene(rubies).gameObject.SetActive(true);
		StoreScene.ItemBar().gameObject.SetActive(true);
		GameObject board = S.Root("BuyBoard", "A:tk2dSprite,tk2dTextMesh", "B:tk2dSprite", "C:tk2dSprite");
		board.AddComponent<T>();
		S.Button(board, "Buy", board, "Btn_BUY");
		return board;
	}

	[Fact]
	public void ItemBuyChargesFullPriceTwiceThenOpensInApp()
	{
		GameObject board = BuyBoard<ItemBuyBoard>(45);
		ItemBuyBoard cBoard = board.GetComponent<ItemBuyBoard>();
		cBoard.SelectItem = 3;
		cBoard.ItemCount = 5;
		cBoard.ItemPrice = 20;
		cBoard.Item = cBoard.BuyText = S.Get<tk2dSprite>(board, "A");
		cBoard.ItemCountText = S.Get<tk2dTextMesh>(board, "A");
		// One text mesh serves every text field, so only the item counts on the two boards are
		// checked.
		cBoard.RubyCountText = cBoard.BuyTextMesh = new[] { cBoard.ItemCountText };
		BuyThrice(board, 20, new[] { 3 }, new[] { 5 });
	}

	[Fact]
	public void PackBuyChargesFullPriceTwiceThenOpensInApp()
	{
		GameObject board = BuyBoard<ItemPackBuyBoard>(65);
		ItemPackBuyBoard cBoard = board.GetComponent<ItemPackBuyBoard>();
		tk2dSprite[] items = new tk2dSprite[3];
		for (int i = 0; i < 3; i++)
		{
			items[i] = S.Get<tk2dSprite>(board, "ABC".Substring(i, 1));
			// The test expects sprites bbb0001, bbb0004 and bbb0008 to count in item slots 0, 1
			// and 7.
			items[i].spriteId = items[i].GetSpriteIdByName("bbb000" + "148"[i]);
		}
		cBoard.FirstItem = cBoard.BuyText = items[0];
		cBoard.SecondItem = items[1];
		cBoard.ThirdItem = items[2];
		cBoard.FirstItemCountText = cBoard.SecondItemCountText = cBoard.ThirdItemCountText = S.Get<tk2dTextMesh>(board, "A");
		cBoard.FirstItemCount = 1;
		cBoard.SecondItemCount = 2;
		cBoard.ThirdItemCount = 3;
		cBoard.RubyCount = 30;
		cBoard.RubyCountText = cBoard.BuyTextMesh = new[] { cBoard.FirstItemCountText };
		// From 65 rubies at 30 a pack: 35, then 5, then the in-app board; the slots gain 1, 2 and
		// 3 per pack.
		BuyThrice(board, 30, new[] { 0, 1, 7 }, new[] { 1, 2, 3 });
	}

	[Fact]
	public void ItemBoardShowsCountsSlidesInAndStarsSelectedToggle()
	{
		Application.LoadLevel("Store");
		ItemBoardManager cItems = Scene(0);
		PlayerPrefs.SetInt("ITEM2", 7);
		cItems.m_ToggleGroup.SelectedIndex = 4;
		cItems.gameObject.SetActive(true);
		Assert.Equal("7", cItems.m_CurrentItemText[2].text);
		// The board starts 20 to the right and slides to 0 within a second, and the star moves
		// under the selected toggle, 4.
		Assert.Equal(20f, cItems.transform.localPosition.x);
		Host.Run(1f);
		Assert.Equal(0f, cItems.transform.localPosition.x, 3);
		Assert.Same(cItems.m_ToggleGroup.ToggleBtns[4].transform, cItems.m_Star.parent);
	}

	[Fact]
	public void InventoryShowsBarCountsAndTogglesOnlyClickedIcon()
	{
		Scene(0);
		CurrentITEM cBar = StoreScene.ItemBar();
		cBar.gameObject.SetActive(true);
		GameObject inven = S.Root("Inventory", "Back", "MainObject/Inven/Star");
		for (int i = 0; i < 8; i++)
		{
			string sIcon = "MainObject/Inven/Icons/" + i;
			S.Path(inven, sIcon + "/Count:tk2dTextMesh");
			S.Path(inven, sIcon + ":tk2dUIToggleButton");
			S.Button(inven, sIcon, inven, "OnClick");
			S.Path(inven, "MainObject/Inven/Desc/" + i + "/Text:SysFontText");
		}
		S.Button(inven, "Open", inven, "OpenInventoryClicked");
		inven.AddComponent<InventoryScript>();
		inven.SetActive(true);

		// Three of item 5 are added to the bar before the inventory opens, so its slot 5 shows 3.
		cBar.AddItem(5, 3);
		S.Click(inven, "Open");
		GameObject main = S.Find(inven, "MainObject");
		Assert.True(main.activeSelf);
		Assert.Equal("3", S.Get<tk2dTextMesh>(main, "Inven/Icons/5/Count").text);

		S.Click(main, "Inven/Icons/6");
		S.Click(main, "Inven/Icons/2");
		for (int i = 0; i < 8; i++)
		{
			Transform icon = main.transform.Find("Inven/Icons/" + i);
			// Clicking icon 6 then icon 2 leaves only icon 2 on and scaled to 1.1; the others are
			// back at scale 1.
			Assert.Equal(i == 2, icon.GetComponent<tk2dUIToggleButton>().IsOn);
			Assert.Equal(i == 2 ? new Vector3(1.1f, 1.1f, 1.1f) : Vector3.one, icon.localScale);
		}
	}
}
