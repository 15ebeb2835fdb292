/*
 * Checks that the shared manager turns game events into analytics calls. Each test reads the
 * recorded Sent list and compares it with the exact calls expected, in order.
 */
using UnityEngine;
using Xunit;

public class TalkingDataTest : GameTest
{
	[Fact]
	public void ConnectLoginAndLevelGoToTheDeviceAccount()
	{
		TalkingDataMgr td = TalkingDataMgr.inst;
		string sDevice = SystemInfo.deviceUniqueIdentifier;

		// Before the first login there is no account to report a level on.
		td.SendLevel(3);
		Assert.Empty(TalkingDataGA.Sent);

		td.Connect();
		td.FirstLogin();
		td.SendLevel(12);
		// Connect sends OnStart and FirstLogin sets the account to the device identifier, so the
		// level goes to that account.
		Assert.Equal(new[] { "OnStart YOUR_TALKINGDATA_APP_ID dth01", "SetAccount " + sDevice, "SetLevel " + sDevice + " 12" }, TalkingDataGA.Sent);
	}

	[Fact]
	public void StageBeginFailAndSuccessShareOneMission()
	{
		TalkingDataMgr td = TalkingDataMgr.inst;
		td.SendStageBegin(12);
		td.SendStageFail(12);
		td.SendStageSuccess(12);
		// All three events name the mission stage_12, and the failure carries the reason
		// movecountover.
		Assert.Equal(new[] { "OnBegin stage_12", "OnFailed stage_12 movecountover", "OnCompleted stage_12" }, TalkingDataGA.Sent);
	}

	[Fact]
	public void RubyChargesAndItemPurchasesAreReported()
	{
		TalkingDataMgr td = TalkingDataMgr.inst;
		td.RubyPurchaseTryCN(2);
		td.RubyPurchaseSuccessCN(2);
		td.RubyPurchaseTryHK("hk-0042", "ruby120", 38, "HKD", 135);
		td.RubyPurchaseSuccessHK("hk-0042");
		td.ItemPurchase(3, 5, 25);
		// CN index 2 yields order rubyorder3 and the fixed price values shown, while HK calls pass
		// their own order id, price and currency.
		Assert.Equal(new[]
		{
			"OnChargeRequest rubyorder3 ruby120 12 CNY 135 rubypurchase",
			"OnChargeSuccess rubyorder3",
			"OnChargeRequest hk-0042 ruby120 38 HKD 135 rubypurchase",
			"OnChargeSuccess hk-0042",
			"OnPurchase item3_hscissor 5 25",
		}, TalkingDataGA.Sent);
	}

	[Fact]
	public void IndexesOutOfRangeSendNothing()
	{
		TalkingDataMgr td = TalkingDataMgr.inst;
		td.RubyPurchaseTryCN(7);
		td.RubyPurchaseSuccessCN(-1);
		td.ItemPurchase(8, 1, 10);
		// Indexes 7, -1 and 8 are out of range, so these calls record nothing.
		Assert.Empty(TalkingDataGA.Sent);
	}
}
