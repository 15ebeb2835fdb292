// The host part of the engine stand-in (not Unity API): what the Unity player does around the
// scripts. The host steps frames, sends the application's pause and resume, and resets everything
// between runs.
using System;

namespace UnityEngine
{
	public static class Host
	{
		internal static int iSoundsPlayed_;

		// Stand-ins with state of their own clear it here.
		public static event Action Resetting;

		public static int SoundsPlayed
		{
			get { return iSoundsPlayed_; }
		}

		public static bool HasQuit
		{
			get { return Scene.bQuit_; }
		}

		// One frame of the given real length; false once the game has quit.
		public static bool Step(float seconds = 0.02f)
		{
			return Scene.Step(seconds);
		}

		// Frames for the given real time, or until the game quits.
		public static void Run(float seconds, float frame = 0.02f)
		{
			for (float t = 0f; t < seconds - 1e-4f && Scene.Step(frame); t += frame)
			{
			}
		}

		public static void Pause(bool paused)
		{
			Scene.Pause(paused);
		}

		public static void Reset()
		{
			Scene.Reset();
			PlayerPrefs.cValues_.Clear();
			Time.time = 0f;
			Time.deltaTime = 0f;
			Time.unscaledDeltaTime = 0f;
			Time.timeScale = 1f;
			Application.loadedLevelName = string.Empty;
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Application.systemLanguage = SystemLanguage.Chinese;
			iSoundsPlayed_ = 0;
			if (Resetting != null)
			{
				Resetting();
			}
		}
	}
}
