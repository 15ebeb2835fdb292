// Stand-ins for the analytics plug-ins (AppsFlyer, TalkingData, Google Analytics): not rebuilt.
// Each records what it is sent, and logs it.
using System.Collections.Generic;
using UnityEngine;

public static class AppsFlyer
{
	public static readonly List<string> Events = new List<string>();

	static AppsFlyer()
	{
		Host.Resetting += () => Events.Clear();
	}

	/// <summary>
	/// Only records and logs, where the real AppsFlyer plug-in sends the event to its servers.
	/// </summary>
	public static void trackEvent(string eventName, string eventValue)
	{
		Events.Add(eventName + " " + eventValue);
		Debug.Log("AppsFlyer: " + eventName + " " + eventValue);
	}
}

public static class TalkingDataGA
{
	// Every TalkingData call, e.g. "OnBegin stage_12".
	public static readonly List<string> Sent = new List<string>();

	static TalkingDataGA()
	{
		Host.Resetting += () => Sent.Clear();
	}

	/// <summary>
	/// Every TalkingData call lands here and is only recorded and logged, never sent as the real
	/// SDK does.
	/// </summary>
	internal static void Record(params object[] aValues)
	{
		string sCall = string.Join(" ", aValues);
		Sent.Add(sCall);
		Debug.Log("TalkingData: " + sCall);
	}

	public static void OnStart(string appId, string channelId)
	{
		Record("OnStart", appId, channelId);
	}
}

public class TDGAAccount
{
	string sAccountId_;

	public static TDGAAccount SetAccount(string accountId)
	{
		TalkingDataGA.Record("SetAccount", accountId);
		TDGAAccount cAccount = new TDGAAccount();
		cAccount.sAccountId_ = accountId;
		return cAccount;
	}

	public void SetLevel(int level)
	{
		TalkingDataGA.Record("SetLevel", sAccountId_, level);
	}
}

public static class TDGAMission
{
	public static void OnBegin(string missionId) { TalkingDataGA.Record("OnBegin", missionId); }
	public static void OnFailed(string missionId, string cause) { TalkingDataGA.Record("OnFailed", missionId, cause); }
	public static void OnCompleted(string missionId) { TalkingDataGA.Record("OnCompleted", missionId); }
}

public static class TDGAVirtualCurrency
{
	public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
	{
		TalkingDataGA.Record("OnChargeRequest", orderId, iapId, currencyAmount, currencyType, virtualCurrencyAmount, paymentType);
	}

	public static void OnChargeSuccess(string orderId)
	{
		TalkingDataGA.Record("OnChargeSuccess", orderId);
	}
}

public static class TDGAItem
{
	public static void OnPurchase(string item, int itemNumber, double priceInVirtualCurrency)
	{
		TalkingDataGA.Record("OnPurchase", item, itemNumber, priceInVirtualCurrency);
	}
}

public class TimingHitBuilder
{
	internal string sCategory_ = string.Empty;

	public TimingHitBuilder SetTimingCategory(string timingCategory)
	{
		sCategory_ = timingCategory;
		return this;
	}
}

public class GoogleAnalyticsV3 : MonoBehaviour
{
	// Every hit, e.g. "screen PoolGameScene".
	public static readonly List<string> Hits = new List<string>();

	static GoogleAnalyticsV3()
	{
		Host.Resetting += () => Hits.Clear();
	}

	/// <summary>
	/// Hits are only recorded, not sent to Google Analytics.
	/// </summary>
	public void LogScreen(string title)
	{
		Hits.Add("screen " + title);
		Debug.Log("Google Analytics: screen " + title);
	}

	public void LogTiming(TimingHitBuilder builder)
	{
		Hits.Add("timing " + builder.sCategory_);
		Debug.Log("Google Analytics: timing " + builder.sCategory_);
	}
}
