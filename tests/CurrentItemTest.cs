/*
 * Tests the game scene's item bar: its counts are loaded from PlayerPrefs with a one-time tutorial
 * grant, taps select and deselect slots, an empty slot opens the shop at its category, ranked mode
 * limits slots to one use, and the tutorial shows and hides help. Each test builds the level
 * through Play, which can keep a LevelManager carrying a rank mode across the scene load, and then
 * reads the bar from CurrentITEM.inst. ShopOpenAt treats the shop as open when its back panel is
 * shown, time is paused and the given category toggle is on.
 */
using UnityEngine;
using Xunit;

public class CurrentItemTest : GameTest
{
	GameManager1 cGame;

	// Level "GameScene" with the item bar, the shop and the game manager; a ranked mode is set
	// on a kept LevelManager before the level loads.
	CurrentITEM Play(eRankMode mode = eRankMode.Off)
	{
		if (mode != eRankMode.Off)
		{
			LevelManager level = new GameObject("LevelManager").AddComponent<LevelManager>();
			level.eRankMode = mode;
			// The LevelManager has to survive StoreScene.Load, or the rank mode set on it would be
			// gone when the level loads.
			Object.DontDestroyOnLoad(level.gameObject);
		}
		StoreScene.Load(0, "GameScene");
		GameObject game = S.Root("GameManager1");
		cGame = game.AddComponent<GameManager1>();
		cGame.gm = S.Add<GameSystem>(game, "Board");
		cGame.Gauge = S.Add<GameGauge>(game, "Gauge");
		// The manager's board and gauge are assigned before the object is activated, so its
		// start-up code already sees them.
		game.SetActive(true);
		return CurrentITEM.inst;
	}

	static void Tap(CurrentITEM bar, int slot)
	{
		bar.Select_Item[slot].Click();
	}

	static bool ShopOpenAt(int category)
	{
		GameObject shop = DataSave.inst.ShopBoard;
		return S.Find(shop, "Back").activeSelf && Time.timeScale == 0f
			&& S.Get<tk2dUIToggleButton>(shop, "MainObject/Content/Item_New/Category/" + category).IsOn;
	}

	[Fact]
	public void FirstEnableGrantsOnceThenCountsAreSaved()
	{
		// With ITEM3 preset to 4, the expected text shows that the first enable grants 2 of item 0
		// and 1 of item 1, leaves item 3 at 4, saves the grants and marks iTutoItemReceived as 1.
		PlayerPrefs.SetInt("ITEM3", 4);
		CurrentITEM bar = Play();
		Assert.Equal("2,1,0,4,0,0,0,0", string.Join(",", System.Array.ConvertAll(bar.m_CurrentItemText, t => t.text)));
		Assert.Equal(2, PlayerPrefs.GetInt("ITEM0", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("ITEM1", 0));
		Assert.Equal(1, DataSave.inst.iTutoItemReceived);

		// AddItem on an empty slot gives 0 + 3 = 3, which is saved and shown at once.
		bar.AddItem(2, 3);
		Assert.Equal(3, PlayerPrefs.GetInt("ITEM2", 0));
		Assert.Equal("3", bar.m_CurrentItemText[2].text);
		// A negative count is saved as 0, so the read returns 0 and not the -5 default.
		bar.m_CurrentItemCount[3] = -1;
		bar.SaveItem();
		Assert.Equal(0, PlayerPrefs.GetInt("ITEM3", -5));

		// Re-enabling the bar reads the saved count again, so the 5 written here is shown and
		// returned.
		PlayerPrefs.SetInt("ITEM0", 5);
		bar.gameObject.SetActive(false);
		bar.gameObject.SetActive(true);
		Assert.Equal("5", bar.m_CurrentItemText[0].text);
		Assert.Equal(5, bar.GetItem(0));
	}

	[Fact]
	public void TapSelectsDeselectsSwitchesAndEventOffSaves()
	{
		PlayerPrefs.SetInt("ITEM2", 1);
		CurrentITEM bar = Play();
		// Slot 1 holds the one granted item, so the tap selects it: the info text and help appear,
		// the bar moves to z -10 and the gauge counts one item touch.
		Tap(bar, 1);
		Assert.True(bar.ItemSelect);
		Assert.Equal(BraroRa.Lang.Get("ITEMINFO_1"), S.Get<SysFontText>(bar.gameObject, "Info/SYSFONT/TEXT").Text);
		Assert.True(bar.ITEM_InfoText.gameObject.activeSelf);
		Assert.True(bar.Help_ITEM[1].activeSelf);
		Assert.Equal(-10f, bar.transform.position.z);
		Assert.Equal(1, cGame.Gauge.ItemTouchCount);

		// Tapping the selected slot again deselects it and moves the bar back to z 40.
		Tap(bar, 1);
		Assert.False(bar.ItemSelect);
		Assert.False(bar.Help_ITEM[1].activeSelf);
		Assert.Equal(40f, bar.transform.position.z);

		Tap(bar, 2);
		// Switching the selection to slot 0 also clears the board's spider selection, and only the
		// new slot's help stays shown.
		cGame.gm.b_SpiderSelect = true;
		Tap(bar, 0);
		Assert.False(cGame.gm.b_SpiderSelect);
		Assert.Equal(0, bar.ItemNumber);
		Assert.True(bar.Help_ITEM[0].activeSelf);
		Assert.False(bar.Help_ITEM[2].activeSelf);

		// EventOff hides the help and saves the counts, so the decremented 2 is stored as 1.
		bar.m_CurrentItemCount[0]--;
		bar.EventOff();
		Assert.False(bar.Help_ITEM[0].activeSelf);
		Assert.Equal(1, PlayerPrefs.GetInt("ITEM0", 0));
	}

	[Fact]
	public void EmptySlotOpensTheShopAtItsCategory()
	{
		CurrentITEM bar = Play();
		// Slot 5 holds nothing, so the tap opens the shop at category 5 and does not select.
		Tap(bar, 5);
		Assert.True(ShopOpenAt(5));
		Assert.False(bar.ItemSelect);
	}

	[Fact]
	public void RankedSlotShowsOneOpensShopBeforeStartAndIsUsedOnce()
	{
		// The tutorial grant is already marked as received, so only the preset 3 of item 2 is
		// owned, and ranked mode shows it as 1.
		PlayerPrefs.SetInt("iTutoItemReceived", 1);
		PlayerPrefs.SetInt("ITEM2", 3);
		CurrentITEM bar = Play(eRankMode.Time);
		Assert.Equal("1", bar.m_CurrentItemText[2].text);
		Assert.Equal("0", bar.m_CurrentItemText[0].text);

		// Before the ranked game starts, tapping a slot that shows 1 still opens the shop.
		Tap(bar, 2);
		Assert.True(ShopOpenAt(2));
		Assert.False(bar.ItemSelect);

		cGame.RankGameStart = true;
		Tap(bar, 2);
		Assert.True(bar.Help_ITEM[2].activeSelf);
		// EventOff(true) records one use at index 2 of the ranked list and shows 0, so the next
		// tap neither selects nor shows help.
		bar.EventOff(true);
		Assert.Equal("0,0,1,0,0,0,0,0", bar.GetUsedItemInRankGame());
		Assert.Equal("0", bar.m_CurrentItemText[2].text);
		Tap(bar, 2);
		Assert.False(bar.ItemSelect);
		Assert.False(bar.Help_ITEM[2].activeSelf);

		bar.ResetUsedItemInRankGame();
		Assert.Equal("0,0,0,0,0,0,0,0", bar.GetUsedItemInRankGame());
	}

	[Fact]
	public void TutorialShowsThenHidesHelpAndRemovesItsManager()
	{
		CurrentITEM bar = Play();
		GameObject tuto = new GameObject("TutoManager");
		cGame.TutoManager = tuto;
		// While a tutorial manager is set, a plain tap does not select.
		Tap(bar, 0);
		Assert.False(bar.ItemSelect);

		bar.Tuto_Item_EventOn(0);
		Assert.False(tuto.activeSelf);
		Assert.True(bar.Help_ITEM[0].activeSelf);
		Assert.True(bar.ITEM_InfoText.gameObject.activeSelf);
		bar.Tuto_Item_EventOff();
		// One frame is stepped because Unity destroys the tutorial manager at the end of a frame;
		// only after that does it compare equal to null.
		Host.Step();
		Assert.True(tuto == null);
		Assert.Null(cGame.TutoManager);
		Assert.False(bar.Help_ITEM[0].activeSelf);
		Assert.False(bar.ITEM_InfoText.gameObject.activeSelf);
	}

	[Fact]
	public void ReenabledBarActsOnceForATap()
	{
		CurrentITEM bar = Play();
		// Re-enabling must not register the tap twice: a second handler would deselect again and
		// count a second touch.
		bar.gameObject.SetActive(false);
		bar.gameObject.SetActive(true);
		Tap(bar, 0);
		Assert.True(bar.ItemSelect);
		Assert.Equal(1, cGame.Gauge.ItemTouchCount);
	}
}
