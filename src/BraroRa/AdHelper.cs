/*
 * Chooses between two rewarded video networks by a weighted random roll and shows the chosen one.
 * Parse loads a percentage pair for each category. CheckEnableAd rolls against those pairs and
 * records the winning network in shared static state. Show plays that recorded network and then
 * clears it, so CheckEnableAd must come before each Show. Each network helper keeps the caller's
 * callback until its completion signal arrives, reports whether the video counts as watched, and
 * then drops the callback.
 */
using UnityEngine;
using System.Collections.Generic;

namespace BraroRa
{
	public class AdHelper {
		
		protected static ADCallback cCallback_ = null;
		/// <summary>
		/// Network picked by the last successful CheckEnableAd; Show reads it and resets it to
		/// eNone.
		/// </summary>
		protected static AdType eCurReadyAd_ = AdType.eNone;
		/// <summary>
		/// Per category, the percentage for each network in roll order; only Parse fills it.
		/// </summary>
		protected static Dictionary<AdCategory, List<int>> cAdPercentage_ = new Dictionary<AdCategory, List<int>>();
		
		public static void Initialize() {
			UnityAdsHelper.Initialize();
			VungleHelper.Initialize();
		}
		
		/// <summary>
		/// Expects four comma-separated integers: the first pair for category 0, the second for
		/// category 1. A later successful parse replaces both pairs. A non-numeric entry throws
		/// from Convert.ToInt32.
		/// </summary>
		public static void Parse(string sPercentage) {
			GalsafenDebug.Log(string.Format("Parse VidAd {0}", sPercentage));
			
			string[] cSplit = sPercentage.Split(new char[] { ',' } );
			
			if (cSplit.Length != 4) {
				GalsafenDebug.Log ("Ad percentage data is not matched");
				
				return;
			}
			
			// Entries 0-1 go to category 0 and entries 2-3 go to category 1, e.g. "30,50,20,60"
			// gives [30,50] and [20,60].
			for (int i = 0;i < 2;i++) {
				List<int> cList = new List<int>();
				
				for (int j = 0; j < 2; j++) {
					int nValue = System.Convert.ToInt32 (cSplit[i * 2 + j]);
					
					cList.Add (nValue);
				}
				
				cAdPercentage_[(AdCategory)i] = cList;
			}
		}
		
		public static bool CheckEnableAd(AdCategory eCategory) {
			if (!cAdPercentage_.ContainsKey(eCategory)) {
				GalsafenDebug.Log("Can't find valid ad type");
				
				eCurReadyAd_ = AdType.eNone;
				
				return false;
			}
			
			List<int> cList = cAdPercentage_[eCategory];
			
			// The 0-99 roll walks the cumulative percentages. With [30,50], a roll of 40 fails the
			// first check, drops to 10 and picks the second network. A roll of 85 drops to 55,
			// then to 5, and the method returns false.
			int nRoll = Random.Range(0, 100);
			
			for (int i = 0;i < 2;i++)
			{
				if (nRoll < cList[i]) {
					switch((AdType)i) {
						case AdType.eUnity: {
							if (UnityAdsHelper.IsReady()) {
								GalsafenDebug.Log(string.Format("[{0}] use ad type [{1}]", eCategory, (AdType)i));
								
								eCurReadyAd_ = (AdType)i;
								
								return true;
							}
						} break;
						case AdType.eVungle: {
							if (VungleHelper.IsAvailable()) {
								GalsafenDebug.Log(string.Format("[{0}] use ad type [{1}]", eCategory, (AdType)i));
								
								eCurReadyAd_ = (AdType)i;
								
								return true;
							}
						} break;
					}
				}
				
				// The roll is reduced even after a hit whose network was not ready, which makes it
				// negative, so the next network is then tried as a fallback.
				nRoll -= cList[i];
			}
			
			Debug.Log ("Can't find valid ad type");
			
			eCurReadyAd_ = AdType.eNone;
			
			return false;
		}
		
		public static void Show(ADCallback cCallback) {
			switch(eCurReadyAd_) {
				case AdType.eUnity: {
					UnityAdsHelper.ShowAd(cCallback);
				} break;
				case AdType.eVungle: {
					VungleHelper.PlayAd(cCallback);
				} break;
				default: {
					GalsafenDebug.Log ("Invalid ad type");
				} break;
			}
			
			// Because of this reset, a second Show without a new CheckEnableAd only logs an error.
			eCurReadyAd_ = AdType.eNone;
		}
	}
	
//------------------------------------------------------------------------------
	
	public class UnityAdsHelper
	{
		static private readonly string sAppID_ = "YOUR_UNITY_ADS_GAME_ID";
		static private string sZoneID_ = "rewardedVideoZone";
		
		private static bool bTestMode_ = false;
		private static bool bInitialized_ = false;
		private static ADCallback cCallback_ = null;
		
		public static void Initialize() {
			UnityEngine.Advertisements.Advertisement.Initialize(sAppID_, bTestMode_);
			
			bInitialized_ = true;
		}
		
		public static bool IsReady() {
			if (!bInitialized_) {
				GalsafenDebug.Log("UnityAds is not initialized");
				
				return false;
			}
			
			return UnityEngine.Advertisements.Advertisement.isReady(null);
		}	
		
		/// <summary>
		/// Initializes if needed first; when no ad is ready, nothing is shown and the callback is
		/// neither stored nor invoked.
		/// </summary>
		public static void ShowAd(ADCallback cCallback = null) {
			if (!bInitialized_) {
				GalsafenDebug.Log("UnityAds is not initialized");
				
				Initialize();
			}
			
			if (UnityEngine.Advertisements.Advertisement.isReady(null))
			{
				cCallback_ = cCallback;

				UnityEngine.Advertisements.Advertisement.Show(sZoneID_, new UnityEngine.Advertisements.ShowOptions { pause = true, resultCallback = FinishAd });
			}
		}
		
		/// <summary>
		/// Passes true only for a Finished result (any other result gives false) and clears the
		/// callback so it fires once.
		/// </summary>
		public static void FinishAd(UnityEngine.Advertisements.ShowResult cResult) {
			if (cCallback_ != null) {
				cCallback_(cResult == UnityEngine.Advertisements.ShowResult.Finished ? true : false);
				
				cCallback_ = null;
			}
		}
	}
	
//------------------------------------------------------------------------------	
	
	public class VungleHelper
	{
		protected static string sAndroidAppID_ = "YOUR_VUNGLE_ANDROID_APP_ID";
		protected static string sIOSAppID_ = "YOUR_VUNGLE_IOS_APP_ID";
		protected static string sUserTag_ = "user-tag";
		protected static ADCallback cCallback_ = null;
		
		public static void Initialize () {
			Vungle.init(sAndroidAppID_, sIOSAppID_);
			
			Vungle.onAdStartedEvent += onAdStartedEvent;
			Vungle.onAdEndedEvent += onAdEndedEvent;
			Vungle.onAdViewedEvent += onAdViewedEvent;
			Vungle.onCachedAdAvailableEvent += onCachedAdAvailableEvent;
		}
		
		public static bool IsAvailable() {
			return Vungle.isAdvertAvailable();
		}
		
		/// <summary>
		/// The callback is stored before playback so that onAdViewedEvent can report the outcome.
		/// </summary>
		public static void PlayAd(ADCallback cCallback) {
			cCallback_ = cCallback;
			
			Vungle.playAd(/*incentivized:*/ true, sUserTag_);
		}
		
		static void onAdStartedEvent() {
			GalsafenDebug.Log("onAdStartedEvent");
		}
		
		static void onAdEndedEvent() {
			GalsafenDebug.Log("onAdEndedEvent");
		}
		
		static void onAdViewedEvent(double watched, double length) {
			GalsafenDebug.Log("onAdViewedEvent. watched: " + watched + ", length: " + length);
			
			if (cCallback_ != null) {
				// Counts as watched when within two seconds of the full length, e.g. 28.5 of 30
				// passes but 27 of 30 does not.
				cCallback_((watched >= length - 2.0f)? true : false);
				
				cCallback_ = null;
			}
		}
		
		static void onCachedAdAvailableEvent() {
			GalsafenDebug.Log("onCachedAdAvailableEvent");
		}
	}
}
