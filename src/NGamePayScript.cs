/*
 * Fetches pending purchase records from a web service, shows one reward popup per order not yet
 * credited, credits rubies when its button is pressed, and marks the order consumed both in
 * PlayerPrefs and on the server. GetPaymentInfoFromServer decodes the server's list. It reports
 * orders already credited on this device as consumed again and queues the rest. ShowRewardPopup
 * then takes one order off the queue. GetRewardClicked credits that order and consumes it, and its
 * close tween calls OnCloseRewardPopup, which shows the next one. SetNGameUserID must be called
 * before fetching, since its ID is sent in every request.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System;
using System.Net;
using System.IO.Compression;
using System.Security.Cryptography;

using BraroRa;

public class NGamePayScript : MonoSingleton<NGamePayScript> {

	/// <summary>
	/// One entry of the server's recharge list. The constructor throws if any of the four keys is
	/// missing, since ToString is called on null, and throws a FormatException if Value is not an
	/// integer string.
	/// </summary>
	protected class PaymentInfo {
		public int iValue_ = 0;
		public string sItemType_ = string.Empty;
		public string sOrderID_ = string.Empty;
		public string sUserID_ = string.Empty;

		public PaymentInfo(Hashtable cTable) {
			sItemType_	= cTable["Itemtype"].ToString();
			iValue_ 		= Convert.ToInt32(cTable["Value"].ToString());
			sOrderID_	= cTable["orderid"].ToString();
			sUserID_		= cTable["uid"].ToString();
		}
	}

	/// <summary>
	/// While this is zero, GetPaymentInfoFromServer returns without sending any request.
	/// </summary>
	public int iGoogleState_ = 0;
	public int iAppleState_ = 0;

	protected GameObject cBlackBack_ = null;
	protected GameObject cRewardPopup_ = null;
	protected SysFontText cRewardMessage_ = null;

	/// <summary>
	/// The payment whose popup is on screen. It is null between a tap and the next popup, so
	/// repeated taps cannot credit the same order twice.
	/// </summary>
	protected PaymentInfo cCurrentPayment_ = null;

	protected Queue<PaymentInfo> cPaymentInfoQueue_ = new Queue<PaymentInfo>();
	/// <summary>
	/// Order IDs already credited on this device, loaded in Initialize and persisted by
	/// SaveConsumeData.
	/// </summary>
	protected List<string> cConsumeList_ = new List<string>();

	protected string sNGameUserID_ = string.Empty;

	private void Awake() {
		// This hides MonoSingleton's Awake, so its check is made here: a copy from a scene loaded
		// again goes.
		if (inst != this) {
			DestroyImmediate(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		
		Initialize();
	}

	private void Initialize() {
		// The saved value is the IDs joined by commas, for example "A,B,C" becomes three entries;
		// an empty string means nothing was saved.
		string sConsumeData = PlayerPrefs.GetString("NGameConsumeData", string.Empty);
		if (sConsumeData != string.Empty) {
			string[] sConsumeArray = sConsumeData.Split(',');
			for (int i = 0; i < sConsumeArray.Length; ++i) {
				cConsumeList_.Add(sConsumeArray[i]);
			}
		}

		// Transform.Find returns null for a missing child, so a renamed child throws a
		// NullReferenceException here.
		cBlackBack_ = transform.Find("BlackBoard").gameObject;
		cRewardPopup_ = transform.Find("RewardPopup").gameObject;
		cRewardMessage_ = cRewardPopup_.transform.Find("Message/Text").GetComponent<SysFontText>();
		tk2dSprite getRewardTextSprite = cRewardPopup_.transform.Find("BtnPinkmini/BtnTEXT").GetComponent<tk2dSprite>();
		getRewardTextSprite.spriteId = getRewardTextSprite.GetSpriteIdByName("next-tw");

		cBlackBack_.SetActive(false);
		// The popup starts at zero scale so the open tween in ShowRewardPopup grows it from
		// nothing.
		cRewardPopup_.transform.localScale = Vector3.zero;
		cRewardPopup_.SetActive(false);
	}

	private void SaveConsumeData() {										// 소비데이터가 20개보다 많을경우 앞에서 10개를 날려버린다
		// For example, 21 entries drop the oldest 10 and keep the newest 11.
		if (cConsumeList_.Count > 20) {
			cConsumeList_.RemoveRange(0, 10);
		}
		StringBuilder sb = new StringBuilder(512);
		for (int i = 0; i < cConsumeList_.Count; ++i) {
			// Every ID except the last gets a trailing comma, so the saved string splits back into
			// the same IDs.
			if (i < cConsumeList_.Count - 1) {
				sb.Append(string.Format("{0},", cConsumeList_[i]));
			}
			else {
				sb.Append(cConsumeList_[i]);
			}
		}

		PlayerPrefs.SetString("NGameConsumeData", sb.ToString());
	}

	protected bool IsConsumed(string sOrderID) {						// 이중지급방지

		// Linear search on exact string equality.
		int iIndex = cConsumeList_.FindIndex(x => x == sOrderID);		// 소비목록에서 찾기

		return (iIndex != -1) ? true : false;
	}																	


	public void SetNGameUserID(string sID) {							// 엔게임 ID
		sNGameUserID_ = sID;
	}


	public void GetPaymentInfoFromServer( string sMessage ) {			//엔게임 - 서버에서 결제정보 가져오기
		if ( iGoogleState_ == 0) {
			return;
		}
		Hashtable cParameterTable = new Hashtable();					// 웹 접속에 필요한걸 넣는다.
		cParameterTable.Add("type", "ngamepplist");						// ngame
		cParameterTable.Add("uid", sNGameUserID_);						// ngame 유저 ID
		cParameterTable.Add("udid", SystemInfo.deviceUniqueIdentifier);
																		
		string sResult = string.Empty;
		string sMsg = string.Empty;
		// The parameters are JSON-encoded and AES-encrypted, then sent as the form field data.
		string sBody = string.Format("data={0}", Utils.EncryptAES(JSON.JsonEncode(cParameterTable), true));
		// The reply is returned through the ref arguments before the next line runs, so this call
		// waits for the server.
		bool bResult = Utils.ReadWebString("galsafen", sBody, ref sResult, ref sMsg, true, 2, 3000);

		if ( bResult == true ) {
			Hashtable cReceiveTable = JSON.JsonDecode(sResult) as Hashtable;	// 받은걸 해시테이블로 디코딩
			// Convert.ToBoolean parses the text "true" or "false" and throws on any other value.
			bool bCheck = Convert.ToBoolean(cReceiveTable["result"].ToString());
			
			if ( bCheck == false ) {
				return;
			}
			
			ArrayList cList = cReceiveTable[ "rechargelist" ] as ArrayList;
			foreach ( Hashtable cTable in cList ){

				PaymentInfo cPinfo = new PaymentInfo(cTable);

				// An order credited locally but still listed by the server gets its consume notice
				// sent again rather than being credited again.
				if (IsConsumed(cPinfo.sOrderID_) == true) {// 소비했으면
					SendConsumeToServer(cPinfo.sOrderID_);
				} else {// 소비하지 않았으면
					cPaymentInfoQueue_.Enqueue(cPinfo);
				}
			}
		}

		GalsafenDebug.Log("Get Payment info from server complete");
		
		// This runs even when the request failed and does nothing if the queue is empty. Only the
		// first popup is shown here; the others follow one at a time through OnCloseRewardPopup.
		ShowRewardPopup();													// 웹서버에서 결제정보를 가져왔다면 아이템이 어떤건지 이 함수 띄우고
	}

	protected void ShowRewardPopup() {
		if (cPaymentInfoQueue_.Count == 0) {
			return;
		}
		
		cCurrentPayment_ = cPaymentInfoQueue_.Dequeue();					 //서버에서 가쟈온 정보

		// The localized INAPP_REWARD format string takes the amount as {0}.
		cRewardMessage_.Text = string.Format(Lang.Get("INAPP_REWARD"),cCurrentPayment_.iValue_);
		cRewardPopup_.SetActive(true);
		cBlackBack_.SetActive(true);
		// Estimated time makes the tween run on real time rather than scaled game time.
		LTDescr cTween = LeanTween.scale(cRewardPopup_, Vector3.one, 0.3f);
		cTween.setEase(LeanTweenType.easeOutBack);
		cTween.setUseEstimatedTime(true);
	}

	protected void GetRewardClicked(tk2dUIItem cItem) {						// 버튼 누르면 나오는거
		if (cCurrentPayment_ == null) {										// 현재 페이먼트 널 이면
			GalsafenDebug.Log("Current payment is null");
			return;
		}

		if (!cRewardPopup_.activeSelf) {									// 팝업이 비활성화 되어있는 상태면-
			GalsafenDebug.Log("Reward Popup is inactive");
			return;
		}

		// The number of flying rubies grows with the amount: 100 gives 100/30+1 = 4, and 1500
		// gives 51, which is capped to 50 on the next line.
		int iRubyMoveCount = cCurrentPayment_.iValue_/30 + 1;			
		MonoSingleton<RubyInfo>.inst.FastRubyChange(cCurrentPayment_.iValue_, true, cCurrentPayment_.sOrderID_, string.Empty);
		MonoSingleton< RubyInfo >.inst.RubyMove( iRubyMoveCount > 50 ? 50 : iRubyMoveCount, cRewardPopup_.transform.position, MonoSingleton< RubyInfo >.inst.RubyObject.transform.position.pZ( -30 ) );
		
		// cCurrentPayment_ is cleared before the close tween ends, so a tap during the animation
		// stops at the null check.
		Consume(cCurrentPayment_.sOrderID_);								// 결제완료
		cCurrentPayment_ = null;
		LTDescr cTween = LeanTween.scale(cRewardPopup_, Vector3.zero, 0.3f);
		cTween.setEase(LeanTweenType.easeInBack);
		cTween.setUseEstimatedTime(true);
		// When the shrink finishes, the popup is hidden and the next queued payment is shown.
		cTween.onComplete += OnCloseRewardPopup;
	}
	
	protected void OnCloseRewardPopup() {
		cRewardPopup_.SetActive(false);										// 팝업 비활성화
		cBlackBack_.SetActive(false);
		
		ShowRewardPopup();													// 다음 리워드 팝업을 보여준다.
	}

	protected void Consume(string sOrderID) {
		if (IsConsumed(sOrderID)) {
			GalsafenDebug.Log(string.Format("Already consumed : {0}", sOrderID));
			return;
		}										

		// The ID is saved before the request is sent, so if the request is lost, the next fetch
		// takes the branch that resends it.
		cConsumeList_.Add(sOrderID);										// 리스트에 저장
		SaveConsumeData();													// 저장한 정보는(sorderid) PlayerPrefs에 저장
		SendConsumeToServer(sOrderID);										// 정보를 서버로 보냄
	}

	protected void SendConsumeToServer(string sOrderID) {					// 정보 보내기
		Hashtable cParameterTable = new Hashtable();						// key / value 형태로 보냄
		cParameterTable.Add("type", "ngameppconsume");
		cParameterTable.Add("uid", sNGameUserID_);
		cParameterTable.Add("udid", SystemInfo.deviceUniqueIdentifier);
		cParameterTable.Add("orderid", sOrderID);
		string sResult = string.Empty;
		string sMsg = string.Empty;
		string sBody = string.Format("data={0}",	Utils.EncryptAES(JSON.JsonEncode(cParameterTable), true));
		Utils.PostAsync( "galsafen", sBody, true, 3000, OnCompleteConsume );
	}

	/// <summary>
	/// The request is ended here, and the response body is not read.
	/// </summary>
	protected void OnCompleteConsume( System.IAsyncResult cResult ) {		// cResult를 받는 콜백함수
		HttpWebRequest cWebRequest = cResult.AsyncState as HttpWebRequest;
		cWebRequest.EndGetResponse(cResult);
	}
}
