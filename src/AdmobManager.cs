using UnityEngine;
using GoogleMobileAds.Api;
using GoogleMobileAds.Common;

/// <summary>
/// Banner and interstitial ads through the ad view. An interstitial is requested by one call and
/// shown by the next once it has loaded.
/// </summary>
public class AdmobManager : MonoSingleton<AdmobManager>
{
    static readonly string sBannerID_ = "YOUR_ADMOB_BANNER_ID";
    static readonly string sInterstitialID_ = "YOUR_ADMOB_INTERSTITIAL_ID";

    IGoogleMobileAdsBannerClient cBanner_ = null;
    IGoogleMobileAdsInterstitialClient cInterstitial_ = null;

    // Kept across levels, as its ad views are: a banner shown in one level is closed from another.
    void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void BannerOn()
    {
        if (cBanner_ == null)
        {
            cBanner_ = new AdView();
            cBanner_.CreateBannerView(sBannerID_, AdSize.SmartBanner, AdPosition.Bottom);
            cBanner_.LoadAd(new AdRequest());
        }
        cBanner_.ShowBannerView();
    }

    public void BannerClose()
    {
        if (cBanner_ != null)
        {
            cBanner_.HideBannerView();
        }
    }

    public void AdmobInterstitial()
    {
        if (cInterstitial_ != null && cInterstitial_.IsLoaded())
        {
            cInterstitial_.ShowInterstitial();
            return;
        }
        if (cInterstitial_ == null)
        {
            cInterstitial_ = new AdView();
            cInterstitial_.CreateInterstitialAd(sInterstitialID_);
        }
        cInterstitial_.LoadAd(new AdRequest());
    }

    // Drops the banner view, so the next BannerOn loads a new one.
    public void ResetAD()
    {
        if (cBanner_ != null)
        {
            cBanner_.DestroyBannerView();
            cBanner_ = null;
        }
    }
}
