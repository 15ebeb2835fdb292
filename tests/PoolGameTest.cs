/*
 * Tests the pool mini game. Entering logs analytics events and requests an interstitial. Start
 * lowers the camera and plays a ready sound and a 3-2-1 countdown. After that, ring taps raise the
 * camera, pay gold once at each mark and win rubies at the top, while the timer running out loses.
 * Enter builds the scene objects by hand, hides the start button, ready sign, splash and ring,
 * activates the root and steps one frame; Play and Tap move time on through Host.Run.
 */
using GoogleMobileAds.Common;
using UnityEngine;
using Xunit;

public class PoolGameTest : GameTest
{
	GameObject cPool_;
	PoolGameManager cGame_;

	// The pool scene as Unity loads it, with the counters and one ring not yet shown.
	void Enter()
	{
		Application.LoadLevel("PoolGameScene");
		S.Counters();
		cPool_ = S.Root("PoolGame", "Camera", "StartBtn/SYSFONT", "Ready", "Black", "Tuto", "RubyTube", "Splash", "Ring");
		S.Add<AudioSource>(cPool_);
		cGame_ = S.Add<PoolGameManager>(cPool_);
		S.Add<AudioSource>(cPool_, "Swimmer");
		cGame_.DDUNG = S.Add<tk2dSpriteAnimator>(cPool_, "Swimmer");
		cGame_.CameraObject = S.Find(cPool_, "Camera");
		cGame_.StartBtnSprite = S.Add<tk2dSprite>(cPool_, "StartBtn");
		S.Button(cPool_, "StartBtn", cPool_, "StartBtn");
		cGame_.StartBtnObject = S.Find(cPool_, "StartBtn");
		cGame_.SpriteCountDown = S.Add<tk2dSprite>(cPool_, "Ready");
		cGame_.StartCountDownObject = S.Find(cPool_, "Ready");
		cGame_.Black = S.Find(cPool_, "Black");
		cGame_.Tuto = S.Find(cPool_, "Tuto");
		cGame_.RubyTube = S.Find(cPool_, "RubyTube");
		cGame_.WaterParticleEFF = S.Find(cPool_, "Splash");
		cGame_.ReadyAudio = new AudioClip(1f);
		cGame_.CountDownAudio = new AudioClip[3];
		cGame_.CoinTube = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			cGame_.CoinTube[i] = S.Path(cPool_, "Coin" + i);
		}
		cGame_.Dis = new GameObject[9];
		for (int i = 0; i < 9; i++)
		{
			cGame_.Dis[i] = S.Path(cPool_, "Dis" + i);
		}
		cGame_.m_PoolTimer = S.Add<PoolTimer>(cPool_, "Timer");
		cGame_.m_PoolTimer.Timer = new[] { S.Add<tk2dSprite>(cPool_, "Timer/1"), S.Add<tk2dSprite>(cPool_, "Timer/10") };
		cGame_.m_Option = S.Add<Option>(cPool_, "Option");
		S.Add<tube>(cPool_, "Ring").btn_Tube = S.Add<tk2dUIItem>(cPool_, "Ring");
		foreach (string hidden in new[] { "StartBtn", "Ready", "Splash", "Ring" })
		{
			S.Find(cPool_, hidden).SetActive(false);
		}
		cPool_.SetActive(true);
		// One step runs the manager's start-up, which shows the start button hidden above.
		Host.Step();
	}

	string Shown(string path)
	{
		return S.Get<tk2dSprite>(cPool_, path).CurrentSprite.name;
	}

	float CameraY
	{
		get { return cGame_.CameraObject.transform.position.y; }
	}

	// Start, then the ready sound (1 s) and the 3-2-1 countdown: play opens at 3.7 s.
	void Play()
	{
		S.Click(cPool_, "StartBtn");
		// 3.8 s is just past the moment play opens.
		Host.Run(3.8f);
	}

	// A ring shows and is tapped; the camera's rise takes 0.1 s.
	void Tap(float seconds = 0.12f)
	{
		// A ring hides itself after it is tapped and a little under a second after it appears, so
		// each tap shows it again first.
		GameObject ring = S.Find(cPool_, "Ring");
		ring.SetActive(true);
		ring.GetComponent<tk2dUIItem>().Click();
		// The default 0.12 s is past the camera's 0.1 s rise.
		Host.Run(seconds);
	}

	[Fact]
	public void EnteringLogsTheSceneRequestsAnInterstitialAndShowsTheStartButton()
	{
		Enter();
		Assert.Contains("firstTimeExperience PoolGameScene", IgaworksUnityPluginAOS.Events);
		Assert.Contains("retention PoolGameScene", IgaworksUnityPluginAOS.Events);
		Assert.Contains("screen PoolGameScene", GoogleAnalyticsV3.Hits);
		Assert.Equal(new[] { "interstitial created", "interstitial requested" }, AdView.Events);
		Assert.True(S.Find(cPool_, "StartBtn").activeSelf);
		Assert.False(S.Find(cPool_, "StartBtn/SYSFONT").activeSelf);
		Assert.Equal("start-tw", Shown("StartBtn"));
	}

	[Fact]
	public void StartLowersTheCameraAndCountsDownBeforeTapsAndTheTimerRun()
	{
		Enter();
		S.Click(cPool_, "StartBtn");
		Assert.False(S.Find(cPool_, "StartBtn").activeSelf);
		Assert.Equal(10800, DataSave.inst.SwimTimer);
		// At 3.6 s play is not yet open: the camera is at -100 and four sounds have played, the
		// ready sound and three counts.
		Host.Run(3.6f);
		Assert.Equal(-100f, CameraY);
		Assert.Equal(4, Host.SoundsPlayed);
		Assert.Equal("003-1", Shown("Ready"));
		Assert.DoesNotContain("banner shown", AdView.Events);
		// The tap lands before play opens, so the camera does not rise; by its end the banner is
		// shown and the clock reads 30.
		Tap();
		Assert.Equal(-100f, CameraY);
		Assert.Contains("banner shown", AdView.Events);
		Assert.Equal("match-clock-0", Shown("Timer/1"));
		Assert.Equal("match-clock-3", Shown("Timer/10"));
		// After about one more second the clock reads 29.
		Host.Run(1.05f);
		Assert.Equal("match-clock-9", Shown("Timer/1"));
		Assert.Equal("match-clock-2", Shown("Timer/10"));
	}

	[Fact]
	public void RingTapsRaiseTheCameraAndPayGoldOnceAtEachMark()
	{
		Enter();
		GameObject ring = S.Find(cPool_, "Ring");
		ring.SetActive(true);
		// A ring shown alone is still up at 0.7 s and gone by 0.9 s.
		Host.Run(0.7f);
		Assert.True(ring.activeSelf);
		Host.Run(0.2f);
		Assert.False(ring.activeSelf);

		Play();
		Tap();
		// One tap raises the camera by 0.5, from -100 to -99.5.
		Assert.Equal(-99.5f, CameraY);
		Assert.False(ring.activeSelf);
		int gold = 0;
		foreach (float mark in new[] { -80f, -50f, -20f })
		{
			// From just under a mark the first tap pays nothing, the next pays 50 and a third pays
			// nothing, so each mark pays once.
			cGame_.CameraObject.transform.position = new Vector3(0f, mark - 0.1f, 0f);
			Tap();
			Assert.Equal(gold, DataSave.inst.Money);
			Tap();
			gold += 50;
			Assert.Equal(gold, DataSave.inst.Money);
			Tap();
			Assert.Equal(gold, DataSave.inst.Money);
		}
	}

	[Fact]
	public void TapAtTheTopWinsStopsTheTimerAndGoesBackAfterTheInterstitial()
	{
		Enter();
		Play();
		// From y 1.9 the first tap only rises; the second wins 2 rubies and 10 doll event points,
		// and later taps add nothing.
		cGame_.CameraObject.transform.position = new Vector3(0f, 1.9f, 0f);
		Tap();
		Assert.Equal(0, DataSave.inst.Ruby);
		Tap(0f);
		Assert.Equal(2, DataSave.inst.Ruby);
		Assert.Equal(10800, DataSave.inst.SwimTimer);
		Assert.Equal(10, DataSave.inst.iGainDollEventPoint_);
		Tap();
		Assert.Equal(2, DataSave.inst.Ruby);
		string clock = Shown("Timer/1");

		// The clock stays frozen after the win; the interstitial shows by 2.78 s and the Store
		// loads between 3.64 and 3.72 s.
		Host.Run(2.78f);
		Assert.Equal(clock, Shown("Timer/1"));
		Assert.Contains("interstitial shown", AdView.Events);
		Host.Run(0.86f);
		Assert.Equal("PoolGameScene", Application.loadedLevelName);
		Host.Run(0.08f);
		Assert.Equal("Store", Application.loadedLevelName);
	}

	[Fact]
	public void TimerRunningOutLosesIgnoresTapsAndGoesBackClosingTheBanner()
	{
		Enter();
		Play();
		// 31 s runs past the 30 s clock, after which taps move nothing and pay nothing.
		Host.Run(31f);
		float y = CameraY;
		Tap();
		Assert.Equal(y, CameraY);
		Assert.Equal(0, DataSave.inst.Ruby);
		Host.Run(2.7f);
		Assert.Contains("interstitial shown", AdView.Events);
		Host.Run(0.84f);
		Assert.Equal("PoolGameScene", Application.loadedLevelName);
		// The banner is hidden only when the Store loads.
		Assert.DoesNotContain("banner hidden", AdView.Events);
		Host.Run(0.1f);
		Assert.Equal("Store", Application.loadedLevelName);
		Assert.Contains("banner hidden", AdView.Events);
	}
}
