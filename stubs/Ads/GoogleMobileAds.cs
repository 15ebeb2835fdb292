// Stand-in for Google Mobile Ads (not rebuilt): the ad size and request types, and an ad view that
// serves the game's banner and interstitial client interfaces. A loaded ad shows and plays to its
// end; the view records what it was asked to do.
using System.Collections.Generic;
using GoogleMobileAds.Common;
using UnityEngine;

namespace GoogleMobileAds.Api
{
	public class AdSize
	{
		public static readonly AdSize SmartBanner = new AdSize();
	}

	public class AdRequest
	{
	}
}

namespace GoogleMobileAds.Common
{
	using GoogleMobileAds.Api;

	public class AdView : IGoogleMobileAdsBannerClient, IGoogleMobileAdsInterstitialClient
	{
		// What every view was asked, e.g. "banner shown", "interstitial shown".
		public static readonly List<string> Events = new List<string>();

		string sKind_ = "banner";
		bool bLoaded_;

		static AdView()
		{
			Host.Resetting += () => Events.Clear();
		}

		void Record(string sEvent)
		{
			Events.Add(sKind_ + " " + sEvent);
			Debug.Log("Ad view: " + sKind_ + " " + sEvent);
		}

		public void CreateBannerView(string adUnitId, AdSize adSize, AdPosition position)
		{
			Record("created");
		}

		public void CreateInterstitialAd(string adUnitId)
		{
			sKind_ = "interstitial";
			Record("created");
		}

		public void LoadAd(AdRequest request)
		{
			bLoaded_ = true;
			Record("requested");
		}

		public bool IsLoaded()
		{
			return bLoaded_;
		}

		public void ShowBannerView()
		{
			Record("shown");
		}

		public void HideBannerView()
		{
			Record("hidden");
		}

		public void DestroyBannerView()
		{
			Record("destroyed");
		}

		public void ShowInterstitial()
		{
			if (bLoaded_)
			{
				bLoaded_ = false;
				Record("shown");
			}
		}

		public void DestroyInterstitial()
		{
			Record("destroyed");
		}
	}
}
