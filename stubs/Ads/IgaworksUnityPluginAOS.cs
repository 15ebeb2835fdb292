// Stand-in for the IGAWorks plug-in (Adbrix analytics, LiveOps, offerwall rewards and coupons):
// not rebuilt. It records what it is sent; a reward or coupon result exists only where a test's
// own call made one.
using System.Collections.Generic;
using UnityEngine;

public class IgaworksUnityPluginAOS
{
	public delegate void onGetRewardInfo(string campaignkey, string campaignname, string quantity, string cv, string rewardkey);
	public delegate void onDidGiveRewardItemRequestResult(string resultMessage);
	public delegate void onClosedOfferwallPage();
	public delegate void onSendCouponSucceed(string msg);
	public delegate void onSendCouponFailed(string msg);

	public static onGetRewardInfo OnGetRewardInfo;
	public static onDidGiveRewardItemRequestResult OnDidGiveRewardItemRequestResult;
	public static onClosedOfferwallPage OnClosedOfferwallPage;
	public static onSendCouponSucceed OnSendCouponSucceed;
	public static onSendCouponFailed OnSendCouponFailed;

	// What the plug-in was sent, e.g. "startSession", "retention PoolGameScene".
	public static readonly List<string> Events = new List<string>();

	// Rewards not yet reported given: reward key, campaign name, quantity.
	static readonly List<string[]> cPending_ = new List<string[]>();

	static IgaworksUnityPluginAOS()
	{
		Host.Resetting += () =>
		{
			Events.Clear();
			cPending_.Clear();
		};
	}

	static void Record(string sEvent)
	{
		Events.Add(sEvent);
		Debug.Log("IGAWorks: " + sEvent);
	}

	public static void InitPlugin()
	{
		Record("InitPlugin");
	}

	//==================A test's own calls================
	public static void AddPendingReward(string rewardkey, string campaignname, int quantity)
	{
		cPending_.Add(new string[] { rewardkey, campaignname, quantity.ToString() });
	}

	public static void CloseOfferwall()
	{
		OnClosedOfferwallPage();
	}

	public static void SendCoupon(string code, bool succeed)
	{
		if (succeed)
		{
			OnSendCouponSucceed(code);
		}
		else
		{
			OnSendCouponFailed(code);
		}
	}
	//==================A test's own calls end================

	public static class Common
	{
		public static void startApplication() { Record("startApplication"); }
		public static void startSession() { Record("startSession"); }
		public static void endSession() { Record("endSession"); }
		public static void setClientRewardEventListener() { Record("setClientRewardEventListener"); }
		public static void setUserId(string userId) { Record("setUserId " + userId); }

		/// <summary>
		/// Hands each reward added by AddPendingReward to OnGetRewardInfo at once, inside this
		/// call, with the campaign key fixed as "campaign" and cv as "0"; the real plug-in fetches
		/// pending rewards from its server and answers later.
		/// </summary>
		public static void getClientPendingRewardItems()
		{
			foreach (string[] aReward in cPending_.ToArray())
			{
				OnGetRewardInfo("campaign", aReward[1], aReward[2], "0", aReward[0]);
			}
		}

		/// <summary>
		/// Drops the reward and reports it given at once, where the real plug-in confirms with its
		/// server first.
		/// </summary>
		public static void didGiveRewardItem(string cv, string rewardkey)
		{
			cPending_.RemoveAll(aReward => aReward[0] == rewardkey);
			Record("didGiveRewardItem " + rewardkey);
			if (OnDidGiveRewardItemRequestResult != null)
			{
				OnDidGiveRewardItemRequestResult("given " + rewardkey);
			}
		}
	}

	public static class LiveOps
	{
		public static void initialize() { Record("LiveOps initialize"); }
		public static void resume() { Record("LiveOps resume"); }
		public static void setNotificationIconName(string name) { Record("LiveOps icon " + name); }
	}

	public static class Adpopcorn
	{
		public static void setAdpopcornOfferwallEventListener() { Record("setAdpopcornOfferwallEventListener"); }
	}

	public static class Adbrix
	{
		public static void firstTimeExperience(string name) { Record("firstTimeExperience " + name); }
		public static void retention(string name) { Record("retention " + name); }
		public static void buy(string name) { Record("buy " + name); }
	}
}
