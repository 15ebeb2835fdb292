using UnityEngine;
using System;
using BraroRa;


/// <summary>
/// Offerwall and coupon callbacks; rewards are credited as gems.
/// </summary>
public class AdPopCornManager : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
		IgaworksUnityPluginAOS.Common.setClientRewardEventListener();
		IgaworksUnityPluginAOS.Adpopcorn.setAdpopcornOfferwallEventListener();
		String deviceIdentifier = SystemInfo.deviceUniqueIdentifier;
		// The device identifier is the user id the reward service keys rewards to.
		IgaworksUnityPluginAOS.Common.setUserId( deviceIdentifier );
		
		// 라이브옵스 플러그인 초기화 및 라이브옵스 서비스 스타트
		IgaworksUnityPluginAOS.LiveOps.initialize();
		
		// 라이브옵스 푸쉬 메시지를 수신하면 보여지는 푸시 알림의 아이콘 이름으로 프로젝트의 drawable 폴더에 존재하는 이미지(.png) 파일명을 입력합니다.
		IgaworksUnityPluginAOS.LiveOps.setNotificationIconName( "picon" );
		
		IgaworksUnityPluginAOS.OnGetRewardInfo = new IgaworksUnityPluginAOS.onGetRewardInfo(mOnGetRewardInfo);
		IgaworksUnityPluginAOS.OnDidGiveRewardItemRequestResult = new IgaworksUnityPluginAOS.onDidGiveRewardItemRequestResult(mOnDidGiveRewardItemRequestResult);
		IgaworksUnityPluginAOS.OnClosedOfferwallPage = new IgaworksUnityPluginAOS.onClosedOfferwallPage(mOnCloseOfferwallPage);
		// Fetches rewards still pending from earlier sessions at startup.
		IgaworksUnityPluginAOS.Common.getClientPendingRewardItems();				
        IgaworksUnityPluginAOS.OnSendCouponSucceed = new IgaworksUnityPluginAOS.onSendCouponSucceed(mOnSendCouponSucceed);
        IgaworksUnityPluginAOS.OnSendCouponFailed = new IgaworksUnityPluginAOS.onSendCouponFailed(mOnSendCouponFailed);
	}

	/*
	campaignkey : 캠페인 키
	campaignname : 캠페인 명
	quantity : 리워드 건수 또는 포인트 
	cv : 다비전으로 송출되는 캠페인의 CV 합계
	rewardkey : 리워드의 고유 키값으로 리워드 지급 완료 처리시에 파라미터로 이 값을 이용	
	*/
	private void mOnGetRewardInfo(string campaignkey, string campaignname, string quantity, string cv, string rewardkey)
	{
		UnityEngine.Debug.Log(":::::: mOnGetRewardInfo :::::: RewardInfo >>>>> " + campaignname + " // " + quantity );
        // In the Store scene the gem display is updated directly; elsewhere DataSave credits the
        // gems.
        if (Application.loadedLevelName == "Store")
        {
            RubyInfo.inst.FastRubyChange(int.Parse(quantity), false);
        }
        else
        {
            DataSave.inst.GainRuby(int.Parse(quantity));
        }
		// Confirms delivery after crediting, so a crash before this leaves the reward pending and
		// re-sent.
		IgaworksUnityPluginAOS.Common.didGiveRewardItem(cv, rewardkey);
	}
	
	private void mOnDidGiveRewardItemRequestResult(string resultMessage)
	{
		UnityEngine.Debug.Log(":::::: mOnDidGiveRewardItemRequestResult :::::: ");
		UnityEngine.Debug.Log(":::::: Msg >>>>> " + resultMessage);
	}
	
	private void mOnCloseOfferwallPage()
	{
		// Closing the offerwall checks for rewards earned during the visit.
		IgaworksUnityPluginAOS.Common.getClientPendingRewardItems();
	}

    private void mOnSendCouponSucceed(string msg)
    {
        Debug.Log("AAAAAAA mOnSendCouponSucceed : " + msg);
        // Every successful coupon grants a fixed 50 gems regardless of the message.
        RubyInfo.inst.FastRubyChange(50, false);
    }

    private void mOnSendCouponFailed(string msg)
    {
        Debug.Log("AAAAAAA mOnSendCouponFail : " + msg);

    }
}
