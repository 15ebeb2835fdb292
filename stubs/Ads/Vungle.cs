// Stand-in for the Vungle plug-in (not rebuilt): an ad is available once initialised and plays
// to its end.
using System;
using UnityEngine;

public static class Vungle
{
	const double fAdLength = 30.0;
	static bool bInitialized_;

	public static event Action onAdStartedEvent;
	public static event Action onAdEndedEvent;
	public static event Action<double, double> onAdViewedEvent;
	public static event Action onCachedAdAvailableEvent;

	static Vungle()
	{
		Host.Resetting += () => bInitialized_ = false;
	}

	public static void init(string androidAppId, string iosAppId)
	{
		bInitialized_ = true;
		if (onCachedAdAvailableEvent != null)
		{
			onCachedAdAvailableEvent();
		}
	}

	public static bool isAdvertAvailable()
	{
		return bInitialized_;
	}

	/// <summary>
	/// Fires start, a full 30 s view and end at once, not as a real ad plays.
	/// </summary>
	public static void playAd(bool incentivized, string user)
	{
		if (onAdStartedEvent != null)
		{
			onAdStartedEvent();
		}
		if (onAdViewedEvent != null)
		{
			onAdViewedEvent(fAdLength, fAdLength);
		}
		if (onAdEndedEvent != null)
		{
			onAdEndedEvent();
		}
	}
}
