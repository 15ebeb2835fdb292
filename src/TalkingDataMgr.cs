/*
 * Forwards game analytics events to the TalkingData SDK from a single MonoSingleton instance.
 * Connect starts the session, FirstLogin binds an account to the device identifier, and later
 * calls report level, stage, currency and item events. Only SendLevel depends on that account; the
 * other reporters call static SDK methods directly. The CN purchase methods map a small index to
 * fixed order and product strings, while the HK versions pass caller-supplied values through.
 */
using UnityEngine;

public class TalkingDataMgr : MonoSingleton<TalkingDataMgr> {

	/// <summary>
	/// Set by FirstLogin; stays null until that call succeeds, or if SetAccount returns null.
	/// </summary>
	private TDGAAccount TDaccount;

	void OnEnable() {
	}
	
	public void Connect() {
		TalkingDataGA.OnStart ("YOUR_TALKINGDATA_APP_ID", "dth01");
		Debug.Log ("* TalkingData (TDAccount) initialized");
    }

	public void FirstLogin() {
		TDaccount = TDGAAccount.SetAccount (SystemInfo.deviceUniqueIdentifier);

		if (TDaccount == null) {
			Debug.Log ("! TalkingData (TDAccount) error");
			return;
		}

		Debug.Log ("* TalkingData (TDAccount) first login");
	}

	/// <summary>
	/// Does nothing until FirstLogin has succeeded.
	/// </summary>
	public void SendLevel(int iLevel) {
		if (TDaccount != null) {
			TDaccount.SetLevel(iLevel);
		}
	}

	public void SendStageBegin(int iLevel) {
		Debug.Log ("* Talking Data : StageBegin " + iLevel);
		// Mission IDs are built as "stage_" plus the level, e.g. level 12 gives "stage_12", so the
		// begin, fail and success reports for one stage share an ID.
		TDGAMission.OnBegin ("stage_" + iLevel);
	}
	
	public void SendStageFail(int iLevel) {
		Debug.Log ("* Talking Data : StageFail " + iLevel);
		// Every failure is reported with the same fixed reason string.
		TDGAMission.OnFailed ("stage_" + iLevel, "movecountover");
	}

	public void SendStageSuccess(int iLevel) {
		Debug.Log ("* Talking Data : StageSuccess " + iLevel);
		TDGAMission.OnCompleted ("stage_" + iLevel);
	}

	public void RubyPurchaseTryCN(int iIndex) {
		Debug.Log ("* Talking Data : PurchaseTry " + iIndex);

		// Indexes 0-6 map to order IDs rubyorder1 to rubyorder7; an index outside that range is
		// only logged.
		switch (iIndex) {
		case 0:
			TDGAVirtualCurrency.OnChargeRequest("rubyorder1", "ruby20", 2, "CNY", 21, "rubypurchase");
			break;
		case 1:
			TDGAVirtualCurrency.OnChargeRequest("rubyorder2", "ruby60", 6, "CNY", 65, "rubypurchase");
			break;
		case 2:
			TDGAVirtualCurrency.OnChargeRequest("rubyorder3", "ruby120", 12, "CNY", 135, "rubypurchase");
			break;
		case 3:
			TDGAVirtualCurrency.OnChargeRequest("rubyorder4", "ruby200", 20, "CNY", 230, "rubypurchase");
			break;
		case 4:
			TDGAVirtualCurrency.OnChargeRequest("rubyorder5", "ruby300", 30, "CNY", 350, "rubypurchase");
			break;
		case 5:
			TDGAVirtualCurrency.OnChargeRequest("rubyorder6", "ruby600", 60, "CNY", 710, "rubypurchase");
			break;
		case 6:
			TDGAVirtualCurrency.OnChargeRequest("rubyorder7", "ruby1200", 120, "CNY", 1430, "rubypurchase");
			break;
		default:
			Debug.Log ("! Invalid Ruby Purchase Index " + iIndex);
			break;
		}
	}

	public void RubyPurchaseTryHK(string sOrderID, string sProductID, double fPrice, string sCurrency, double fRuby) {
		Debug.Log ("* Talking Data : PurchaseTry " + sOrderID);

		TDGAVirtualCurrency.OnChargeRequest(sOrderID, sProductID, fPrice, sCurrency, fRuby, "rubypurchase");
	}
	

	public void RubyPurchaseSuccessCN(int iIndex) {
		Debug.Log ("* Talking Data : PurchaseSuccess " + iIndex);

		// Uses the same index-to-order-ID mapping as RubyPurchaseTryCN, so a success matches the
		// earlier request only when both calls get the same index.
		switch (iIndex) {
		case 0:
			TDGAVirtualCurrency.OnChargeSuccess("rubyorder1");
			break;
		case 1:
			TDGAVirtualCurrency.OnChargeSuccess("rubyorder2");
			break;
		case 2:
			TDGAVirtualCurrency.OnChargeSuccess("rubyorder3");
			break;
		case 3:
			TDGAVirtualCurrency.OnChargeSuccess("rubyorder4");
			break;
		case 4:
			TDGAVirtualCurrency.OnChargeSuccess("rubyorder5");
			break;
		case 5:
			TDGAVirtualCurrency.OnChargeSuccess("rubyorder6");
			break;
		case 6:
			TDGAVirtualCurrency.OnChargeSuccess("rubyorder7");
			break;
		default:
			Debug.Log ("! Invalid Ruby Purchase Success Index " + iIndex);
			break;
		}
	}

	public void RubyPurchaseSuccessHK(string sOrderID) {
		Debug.Log ("* Talking Data : PurchaseSuccess " + sOrderID);

		TDGAVirtualCurrency.OnChargeSuccess(sOrderID);
	}
	
	public void ItemPurchase(int iIndex, int iAmount, int iRuby) {
		Debug.Log ("* Talking Data : PurchaseSuccess " + iIndex + ", count " + iAmount + ", ruby " + iRuby );

		// Indexes 0-7 map to fixed item IDs, and the amount and ruby cost pass through unchanged;
		// any other index is only logged.
		switch (iIndex) {
		case 0:		TDGAItem.OnPurchase("item0_pin", iAmount, iRuby);		break;
		case 1:		TDGAItem.OnPurchase("item1_cheese", iAmount, iRuby);	break;
		case 2:		TDGAItem.OnPurchase("item2_spider", iAmount, iRuby);	break;
		case 3:		TDGAItem.OnPurchase("item3_hscissor", iAmount, iRuby);	break;
		case 4:		TDGAItem.OnPurchase("item4_vscissor", iAmount, iRuby);	break;
		case 5:		TDGAItem.OnPurchase("item5_xbomb", iAmount, iRuby);		break;
		case 6:		TDGAItem.OnPurchase("item6_crossbomb", iAmount, iRuby);	break;
		case 7:		TDGAItem.OnPurchase("item7_paint", iAmount, iRuby);		break;
		default:
			Debug.Log ("! Invalid Item Index " + iIndex);
			break;
		}
	}
}
