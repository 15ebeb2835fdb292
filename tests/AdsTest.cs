using System.Collections.Generic;
using BraroRa;
using UnityEngine;
using Xunit;

public class AdsTest : GameTest
{
	// Shows the picked ad; the answer is the callback's value (null when it was not called) and
	// whether Vungle played it.
	static bool? ShowPicked(out bool bVungle)
	{
		bool bStarted = false;
		System.Action cStarted = () => bStarted = true;
		// The handler is attached only around Show, so a start seen here came from this call; Show
		// must report at once for bVungle to be set.
		Vungle.onAdStartedEvent += cStarted;
		bool? bWatched = null;
		AdHelper.Show(b => bWatched = b);
		Vungle.onAdStartedEvent -= cStarted;
		bVungle = bStarted;
		return bWatched;
	}

	static void Offerwall()
	{
		GameObject o = S.Root("AdPopCorn");
		o.AddComponent<AdPopCornManager>();
		o.SetActive(true);
		// The step lets Start run; the tests below expect pending rewards to be credited by the
		// time it returns.
		Host.Step();
	}

	[Fact]
	public void PercentagesPickUnityOrVungleAndTheAdIsWatched()
	{
		AdHelper.Initialize();
		AdHelper.Parse("100,0,0,100");
		bool bVungle;

		Assert.True(AdHelper.CheckEnableAd(AdCategory.eInGameItem));
		Assert.Equal(true, ShowPicked(out bVungle));
		Assert.False(bVungle);

		Assert.True(AdHelper.CheckEnableAd(AdCategory.eRetry));
		Assert.Equal(true, ShowPicked(out bVungle));
		Assert.True(bVungle);
	}

	[Fact]
	public void NewPercentagesReplaceTheTableAndAMiscountLeavesIt()
	{
		AdHelper.Initialize();
		AdHelper.Parse("100,0,0,100");
		AdHelper.Parse("0,100,100,0");
		bool bVungle;

		Assert.True(AdHelper.CheckEnableAd(AdCategory.eInGameItem));
		ShowPicked(out bVungle);
		Assert.True(bVungle);

		// Five numbers: the table stays as the last good parse left it.
		AdHelper.Parse("100,0,0,100,5");
		Assert.True(AdHelper.CheckEnableAd(AdCategory.eRetry));
		ShowPicked(out bVungle);
		Assert.False(bVungle);
	}

	[Fact]
	public void ACategoryNotInTheTableShowsNothing()
	{
		AdHelper.Initialize();
		AdHelper.Parse("100,0,0,100");
		Assert.True(AdHelper.CheckEnableAd(AdCategory.eInGameItem));

		Assert.False(AdHelper.CheckEnableAd(AdCategory.eSize));
		bool bVungle;
		Assert.Null(ShowPicked(out bVungle));
		Assert.False(bVungle);
	}

	[Fact]
	public void PendingRewardIsCreditedOnceInStoreAndOfferwallCloseChecksAgain()
	{
		Application.LoadLevel("Store");
		S.Counters(10);
		IgaworksUnityPluginAOS.AddPendingReward("r1", "install", 30);
		// 10 rubies plus the pending 30 gives 40; closing the offerwall then adds nothing because
		// r1 was already given, while r2, queued afterwards, raises it to 45.
		Offerwall();
		Assert.Equal(40, DataSave.inst.Ruby);
		Assert.Equal(40, PlayerPrefs.GetInt("Ruby", 0));
		Assert.Contains("didGiveRewardItem r1", IgaworksUnityPluginAOS.Events);

		IgaworksUnityPluginAOS.CloseOfferwall();
		Assert.Equal(40, DataSave.inst.Ruby);

		IgaworksUnityPluginAOS.AddPendingReward("r2", "visit", 5);
		IgaworksUnityPluginAOS.CloseOfferwall();
		Assert.Equal(45, DataSave.inst.Ruby);
		Assert.Contains("didGiveRewardItem r2", IgaworksUnityPluginAOS.Events);
	}

	[Fact]
	public void OutsideTheStoreTheSaveDataCreditsTheReward()
	{
		Application.LoadLevel("Title");
		PlayerPrefs.SetInt("Ruby", 10);
		IgaworksUnityPluginAOS.AddPendingReward("r1", "install", 30);
		Offerwall();
		Assert.Equal(40, DataSave.inst.Ruby);
		Assert.Equal(40, PlayerPrefs.GetInt("Ruby", 0));
		// Outside the store no ruby counter singleton is created, yet the save data still reaches
		// 40.
		Assert.Null(MonoSingleton<RubyInfo>.inst_noneCreate);
	}

	[Fact]
	public void CouponSuccessAddsFiftyRubiesAndFailureNothing()
	{
		Application.LoadLevel("Store");
		S.Counters(10);
		Offerwall();
		// A good coupon adds 50 to the 10 rubies; a failed one leaves them at 60.
		IgaworksUnityPluginAOS.SendCoupon("GOOD", true);
		Assert.Equal(60, DataSave.inst.Ruby);
		IgaworksUnityPluginAOS.SendCoupon("BAD", false);
		Assert.Equal(60, DataSave.inst.Ruby);
	}

	[Fact]
	public void AdbrixSessionsFollowWakeStartPauseAndResume()
	{
		GameObject o = S.Root("Adbrix");
		o.AddComponent<Adbrix>();
		o.SetActive(true);
		// Activation alone gives the first two events; after the step a session starts, and pause
		// then resume end it, resume LiveOps and start it again.
		Assert.Equal(new List<string> { "InitPlugin", "startApplication" }, IgaworksUnityPluginAOS.Events);
		Host.Step();
		Host.Pause(true);
		Host.Pause(false);
		Assert.Equal(new List<string> { "InitPlugin", "startApplication", "startSession", "endSession", "LiveOps resume", "startSession" }, IgaworksUnityPluginAOS.Events);
	}
}
