/*
 * Tests that payments waiting on the server for a user are shown as reward popups one at a time.
 * Each button credits that payment's rubies, appends its order id to the saved "NGameConsumeData"
 * list and reports the order to the server as consumed. Load wakes the kept managers and counters,
 * enables the pay state and sets the user id.
 */
using System.Threading;
using BraroRa;
using UnityEngine;
using Xunit;

public class NGamePayTest : ServerTest
{
	const string User = "user-1";

	// The kept managers and the counters, awake; the pay script fetching for User.
	static NGamePayScript Load()
	{
		SplashScene.KeptManagers();
		S.Counters();
		NGamePayScript pay = MonoSingleton<NGamePayScript>.inst;
		// At state 1 the fetch goes ahead; the second test shows that at 0 nothing is shown or
		// consumed.
		pay.iGoogleState_ = 1;
		pay.SetNGameUserID(User);
		return pay;
	}

	static GameObject Popup()
	{
		return GameObject.Find("NGamePayScript").transform.Find("RewardPopup").gameObject;
	}

	static string Message()
	{
		return Popup().transform.Find("Message/Text").GetComponent<SysFontText>().Text;
	}

	static void ClickReward()
	{
		Popup().transform.Find("BtnPinkmini").GetComponent<tk2dUIItem>().Click();
	}

	// The consume report is an async post: waits until the server's list has lost the order.
	bool ReportedConsumed(string orderId)
	{
		// The report is polled for up to about 3 s (150 × 20 ms).
		for (int i = 0; i < 150 && Server.PendingOrders(User).Contains(orderId); i++)
		{
			Thread.Sleep(20);
		}
		return !Server.PendingOrders(User).Contains(orderId);
	}

	[Fact]
	public void PaymentsShowOneAtATimeAndEachButtonCreditsItsRubies()
	{
		NGamePayScript pay = Load();
		Server.AddPayment(User, "order-1", 100);
		Server.AddPayment(User, "order-2", 300);

		pay.GetPaymentInfoFromServer(string.Empty);
		// 0.4 s lets the fetch answer and the first popup open.
		Host.Run(0.4f);
		Assert.True(Popup().activeSelf);
		Assert.Equal(string.Format(Lang.Get("INAPP_REWARD"), 100), Message());

		ClickReward();
		Assert.Equal(100, DataSave.inst.Ruby);
		Assert.Equal("order-1", PlayerPrefs.GetString("NGameConsumeData", ""));
		Assert.True(ReportedConsumed("order-1"));
		// Only the clicked order is reported; order-2 stays pending until its own popup is
		// clicked.
		Assert.Contains("order-2", Server.PendingOrders(User));

		Host.Run(0.4f);
		Assert.True(Popup().activeSelf);
		Assert.Equal(string.Format(Lang.Get("INAPP_REWARD"), 300), Message());
		ClickReward();
		Assert.Equal(400, DataSave.inst.Ruby);
		Assert.Equal("order-1,order-2", PlayerPrefs.GetString("NGameConsumeData", ""));
		Host.Run(0.4f);
		Assert.False(Popup().activeSelf);
	}

	[Fact]
	public void ConsumedOrdersAreNotCreditedAgainAndOnlyTheNewestIdsAreKept()
	{
		// An earlier run consumed order-1; with it, 20 ids are saved.
		string saved = string.Empty;
		// 19 old ids plus order-1 make 20 saved ids.
		for (int i = 0; i < 19; i++)
		{
			saved += "old-" + i + ",";
		}
		PlayerPrefs.SetString("NGameConsumeData", saved + "order-1");
		NGamePayScript pay = Load();
		Server.AddPayment(User, "order-1", 100);
		Server.AddPayment(User, "order-2", 300);

		pay.iGoogleState_ = 0;
		pay.GetPaymentInfoFromServer(string.Empty);
		Host.Run(0.4f);
		Assert.False(Popup().activeSelf);
		Assert.Equal(2, Server.PendingOrders(User).Count);

		pay.iGoogleState_ = 1;
		pay.GetPaymentInfoFromServer(string.Empty);
		// An order already in the saved list is reported as consumed without a popup or rubies, so
		// the popup that opens is order-2's 300.
		Assert.True(ReportedConsumed("order-1"));
		Host.Run(0.4f);
		Assert.Equal(string.Format(Lang.Get("INAPP_REWARD"), 300), Message());

		// Repeated clicks, even across a frame, credit the 300 only once.
		ClickReward();
		ClickReward();
		Host.Step();
		ClickReward();
		Assert.Equal(300, DataSave.inst.Ruby);
		string kept = string.Empty;
		// Appending order-2 gives 21 ids, and the saved list is cut to the newest 11: old-10 to
		// old-18, order-1 and order-2.
		for (int i = 10; i < 19; i++)
		{
			kept += "old-" + i + ",";
		}
		Assert.Equal(kept + "order-1,order-2", PlayerPrefs.GetString("NGameConsumeData", ""));
		Host.Run(0.4f);
		Assert.False(Popup().activeSelf);
		Assert.Equal(300, DataSave.inst.Ruby);
	}
}
