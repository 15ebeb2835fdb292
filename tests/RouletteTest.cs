/*
 * Tests the roulette scene. Waking bumps RunwayStage and flags a review prompt at some clear
 * levels. Enabling shows the price for the language and the spin count digits. Each spin costs one
 * and pays the prize of the sector the wheel stops in. Bought spins, the close button and the
 * network fail popup are tested too. Roulette sets a language and spin count, wakes the kept
 * managers, builds the scene by hand, activates it and steps one frame.
 */
using System.Threading;
using BraroRa;
using UnityEngine;
using Xunit;

public class RouletteTest : ServerTest
{
	/// <summary>
	/// The prize for each sector, indexed by the sector the spin test computes from the wheel's
	/// angle.
	/// </summary>
	static readonly int[] Rubies = { 3, 0, 0, 0, 5, 0, 1, 0 };
	static readonly int[] Gold = { 0, 1000, 0, 5000, 0, 3000, 0, 0 };

	// Level "Roulette" as Unity loads it, with the counters and the kept managers, awake.
	static GameObject Roulette(int spins)
	{
		PlayerPrefs.SetString("sLang_", "TW");
		PlayerPrefs.SetInt("RouletteCount", spins);
		SplashScene.KeptManagers();
		Application.LoadLevel("Roulette");
		S.Counters();
		GameObject root = S.Root("Roulette", "Wheel", "Roullette1", "Loading", "SpinPlus/Money/USD", "SpinPlus/Money/HKD",
			"SpinPlus/Money/TWD", "SpinPlus/MoreBuy/SYSFONT", "SpinBtn/SYSFONT", "SpinText/SYSFONT/TEXT:SysFontText");
		root.AddComponent<AudioSource>();
		RouletteManager m = root.AddComponent<RouletteManager>();
		m.RoulletteObject = S.Find(root, "Wheel");
		m.Roullette1 = S.Find(root, "Roullette1");
		m.Loading = S.Find(root, "Loading");
		m.Loading.SetActive(false);
		m.SpinPlus = S.Find(root, "SpinPlus");
		m.SpinPlus.SetActive(false);
		S.Find(root, "SpinPlus/Money/TWD").SetActive(false);
		S.Find(root, "SpinPlus/Money/HKD").SetActive(false);
		m.MoreBuy = S.Add<tk2dSprite>(root, "SpinPlus/MoreBuy");
		S.Button(root, "SpinPlus/MoreBuy", root, "BuySpinCount");
		m.SpinBtn = S.Add<tk2dSprite>(root, "SpinBtn");
		S.Button(root, "SpinBtn", root, "RouletteStart");
		S.Button(root, "BtnX", root, "BtnX");
		m.SpinText = S.Add<tk2dTextMesh>(root, "SpinText");
		m.RCount = new[] { S.Add<tk2dSprite>(root, "Count/0"), S.Add<tk2dSprite>(root, "Count/1") };
		m.RCount[1].gameObject.SetActive(false);
		m.BonusPanel = new GameObject[8];
		for (int i = 0; i < 8; i++)
		{
			m.BonusPanel[i] = S.Path(root, "Bonus/" + i);
		}
		m.rouletteSpin = new AudioClip(3f);
		m.rouletteSpinRe = m.rouletteStop = m.rouletteBomb = new AudioClip(1f);
		root.SetActive(true);
		Host.Step();
		return root;
	}

	static float Angle(GameObject root)
	{
		return S.Find(root, "Wheel").transform.localEulerAngles.z;
	}

	static bool Shown(GameObject root, string path)
	{
		return S.Find(root, path).activeSelf;
	}

	static string Digit(GameObject root, int i)
	{
		return S.Get<tk2dSprite>(root, "Count/" + i).CurrentSprite.name;
	}

	[Fact]
	public void WakingCountsTheStageAndAsksForAReviewAtSomeLevels()
	{
		// For each level the review flag is set first to 0 and then to 1, so both outcomes are
		// checked at every level.
		int[] levels = { 10, 20, 30, 50, 40, 11 };
		foreach (bool reviewed in new[] { false, true })
		{
			foreach (int level in levels)
			{
				Host.Reset();
				PlayerPrefs.SetInt("RunwayStage", 4);
				PlayerPrefs.SetInt("ClearLevel", level);
				// Level 40 reads its own key; the others read "review".
				PlayerPrefs.SetInt(level == 40 ? "ReviewRuby" : "review", reviewed ? 1 : 0);
				Roulette(3);
				// Waking adds one to the saved stage: 4 becomes 5.
				Assert.Equal(5, PlayerPrefs.GetInt("RunwayStage"));
				Assert.Equal(!reviewed && level % 10 == 0 && level != 40, DataSave.inst.b_GameClear);
				Assert.Equal(!reviewed && level == 40, DataSave.inst.b_ReviewRuby);
			}
		}
	}

	[Fact]
	public void EnablingShowsTheLocalPriceAndTheSpinCount()
	{
		GameObject root = Roulette(3);
		Assert.True(Shown(root, "SpinPlus/Money/TWD"));
		Assert.False(Shown(root, "SpinPlus/Money/HKD"));
		Assert.False(Shown(root, "SpinPlus/Money/USD"));
		// Each count sprite is named after its digit plus "b"; a count under 10 shows only the
		// ones sprite.
		Assert.Equal("3b", Digit(root, 0));
		Assert.False(Shown(root, "Count/1"));

		PlayerPrefs.SetString("sLang_", "HK");
		// 12 shows "2b" on the ones sprite and "1b" on the tens sprite, which is then shown.
		DataSave.inst.RouletteCount = 12;
		root.SetActive(false);
		root.SetActive(true);
		Assert.True(Shown(root, "SpinPlus/Money/HKD"));
		Assert.False(Shown(root, "SpinPlus/Money/TWD"));
		Assert.Equal("2b", Digit(root, 0));
		Assert.Equal("1b", Digit(root, 1));
		Assert.True(Shown(root, "Count/1"));

		// Going back to TW hides HKD again, so every enable sets the price anew.
		PlayerPrefs.SetString("sLang_", "TW");
		root.SetActive(false);
		root.SetActive(true);
		Assert.False(Shown(root, "SpinPlus/Money/HKD"));
	}

	// Spins a new user's 3, then more until the wheel has stopped in every sector.
	[Fact]
	public void EachSpinGivesThePrizeOfTheSectorTheWheelStopsIn()
	{
		GameObject root = Roulette(3);
		bool[] seen = new bool[8];
		// The first three spins always run; after that, spinning goes on until every sector has
		// been seen or 300 spins are reached.
		for (int spin = 1; spin <= 3 || (System.Array.IndexOf(seen, false) >= 0 && spin < 300); spin++)
		{
			if (spin == 4)
			{
				// After the first three spins the count is raised to 300 so the loop never runs
				// out.
				DataSave.inst.RouletteCount = 300;
			}
			int left = DataSave.inst.RouletteCount - 1;
			int rubies = DataSave.inst.Ruby;
			int gold = DataSave.inst.Money;
			float start = Angle(root);
			S.Click(root, "SpinBtn");
			Assert.Equal(left, DataSave.inst.RouletteCount);
			// The ones digit updates at the click, before the spin ends.
			Assert.Equal(left % 10 + "b", Digit(root, 0));
			Host.Run(0.5f);
			Assert.NotEqual(start, Angle(root));
			// 6 s in total is past the end of the spin.
			Host.Run(5.5f);
			Assert.False(LeanTween.isTweening(S.Find(root, "Wheel")));
			// The angle is shifted by half a sector, so 350 gives 372.5 % 360 / 45 = 0.28, sector
			// 0, and 100 gives 122.5 / 45 = 2.72, sector 2.
			int sector = (int)((Angle(root) + 22.5f) % 360 / 45);
			seen[sector] = true;
			Assert.Equal(rubies + Rubies[sector], DataSave.inst.Ruby);
			Assert.Equal(gold + Gold[sector], DataSave.inst.Money);
			if (spin <= 3)
			{
				// The spin-plus board appears only once the third spin has used the last spin.
				Assert.Equal(spin == 3, Shown(root, "SpinPlus"));
			}
		}
		Assert.DoesNotContain(false, seen);
	}

	[Fact]
	public void NoSpinStartsWithoutSpinsLeftOrDuringASpin()
	{
		// With no spins left, a click turns nothing and takes nothing.
		GameObject root = Roulette(0);
		float start = Angle(root);
		S.Click(root, "SpinBtn");
		Host.Run(6f);
		Assert.Equal(0, DataSave.inst.RouletteCount);
		Assert.Equal(start, Angle(root));

		DataSave.inst.RouletteCount = 2;
		S.Click(root, "SpinBtn");
		Host.Run(1f);
		// A click one second into a spin is ignored, so only one spin is taken.
		S.Click(root, "SpinBtn");
		Assert.Equal(1, DataSave.inst.RouletteCount);
	}

	[Fact]
	public void BoughtSpinsArriveAndTheCloseButtonGoesToTheStore()
	{
		GameObject root = Roulette(1);
		S.Click(root, "SpinBtn");
		Host.Run(6f);
		string failed = null;
		System.Action<string> onFailed = e => failed = e;
		// The purchase failure event shows that the MoreBuy click reached billing, and the count
		// stays 0.
		GoogleIABManager.purchaseFailedEvent += onFailed;
		S.Click(root, "SpinPlus/MoreBuy");
		GoogleIABManager.purchaseFailedEvent -= onFailed;
		Assert.NotNull(failed);
		Assert.Equal(0, DataSave.inst.RouletteCount);

		// The purchase callback sets the count to 5, hides the spin-plus board and posts a
		// BuyRoulette log with the order id, polled here for up to about 3 s.
		root.GetComponent<RouletteManager>().GetRoulettePurchased("zensaro.ddung.7", "order-7");
		Assert.Equal(5, DataSave.inst.RouletteCount);
		Assert.False(Shown(root, "SpinPlus"));
		for (int i = 0; i < 150 && !Server.Logs.Exists(l => (string)l["OrderID"] == "order-7"); i++)
		{
			Thread.Sleep(20);
		}
		Assert.Equal("BuyRoulette", Server.Logs.Find(l => (string)l["OrderID"] == "order-7")["LogType"]);

		// The close button shows the loading sign and saves the count, and the Store loads between
		// 0.5 and 1.5 s later.
		S.Click(root, "BtnX");
		Host.Run(0.5f);
		Assert.True(Shown(root, "Loading"));
		Assert.Equal(5, PlayerPrefs.GetInt("RouletteCount"));
		Assert.Equal("Roulette", Application.loadedLevelName);
		Host.Run(1f);
		Assert.Equal("Store", Application.loadedLevelName);
	}

	[Fact]
	public void NetworkFailPopupClosesThenRunsTheClickedButtonsCallback()
	{
		SplashScene.KeptManagers();
		Host.Step();
		GameObject popup = S.Find(GameObject.Find("NetworkManager"), "NetworkFailPopup");
		GameObject back = popup.transform.parent.Find("BlackBack").gameObject;
		Assert.Equal(Lang.Get("RETRY"), S.Get<SysFontText>(popup, "RetryButton/Message/Text").Text);
		Assert.Equal(Lang.Get("OK_BUTTON"), S.Get<SysFontText>(popup, "OkButton/Message/Text").Text);
		Assert.Equal(Lang.Get("NETWORK_FAIL"), S.Get<SysFontText>(popup, "Message/Text").Text);
		NetworkManager network = NetworkManager.inst;
		string calls = string.Empty;
		// The retry callback records whether the manager is still active at the moment it runs.
		network.OpenNetworkFailPopup(() => calls += "retry" + network.IsActive(), () => calls += "ok");
		Host.Run(0.4f);
		Assert.True(network.IsActive());
		Assert.True(back.activeSelf);

		S.Click(popup, "RetryButton");
		// Callbacks run only after the close animation, by which time the manager is no longer
		// active.
		Assert.Equal(string.Empty, calls);
		Host.Run(0.4f);
		Assert.Equal("retryFalse", calls);
		Assert.False(popup.activeSelf);
		Assert.False(back.activeSelf);

		// A null retry callback is allowed, and OK still runs its own.
		network.OpenNetworkFailPopup(null, () => calls += ",ok");
		Host.Run(0.4f);
		S.Click(popup, "OkButton");
		Host.Run(0.4f);
		Assert.Equal("retryFalse,ok", calls);
		// Taps during the close animation: only the last one's callback runs, once.
		network.OpenNetworkFailPopup(() => calls += ",retry", () => calls += ",ok");
		Host.Run(0.4f);
		S.Click(popup, "RetryButton");
		S.Click(popup, "RetryButton");
		Host.Run(0.1f);
		S.Click(popup, "OkButton");
		Host.Run(0.4f);
		Assert.Equal("retryFalse,ok,ok", calls);
		Assert.False(popup.activeSelf);
		// With both callbacks null, a button still closes the popup and leaves the manager
		// inactive.
		network.OpenNetworkFailPopup(null, null);
		Host.Run(0.4f);
		S.Click(popup, "RetryButton");
		Host.Run(0.4f);
		Assert.False(network.IsActive());
	}
}
