// Stand-in for the Unity Ads plug-in (not rebuilt): an ad is ready once initialised and plays to
// its end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult
	{
		Failed,
		Skipped,
		Finished,
	}

	public class ShowOptions
	{
		public bool pause;
		public Action<ShowResult> resultCallback;
	}

	public static class Advertisement
	{
		static bool bInitialized_;

		static Advertisement()
		{
			Host.Resetting += () => bInitialized_ = false;
		}

		public static void Initialize(string appId, bool testMode)
		{
			bInitialized_ = true;
		}

		public static bool isReady(string zoneId)
		{
			return bInitialized_;
		}

		public static void Show(string zoneId, ShowOptions options)
		{
			Debug.Log("Unity Ads: video played to its end");
			options.resultCallback(ShowResult.Finished);
		}
	}
}
