// Stand-in for the Unity engine's runtime services (Time, Random, Debug, PlayerPrefs, Application,
// Resources, SystemInfo): not Unity's code, only the members that the game's scripts and the host
// part call, with Unity's behaviour.
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float timeScale = 1f;
	}

	public static class Random
	{
		static System.Random cRandom_ = new System.Random();

		// Max excluded.
		public static int Range(int min, int max)
		{
			return max <= min ? min : cRandom_.Next(min, max);
		}

		// Both ends included.
		public static float Range(float min, float max)
		{
			return min + (float)cRandom_.NextDouble() * (max - min);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}
	}

	// Kept in memory for the run.
	public static class PlayerPrefs
	{
		internal static Dictionary<string, object> cValues_ = new Dictionary<string, object>();

		public static int GetInt(string key, int defaultValue)
		{
			object value;
			return cValues_.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}

		public static int GetInt(string key)
		{
			return GetInt(key, 0);
		}

		public static void SetInt(string key, int value)
		{
			cValues_[key] = value;
		}

		public static string GetString(string key, string defaultValue)
		{
			object value;
			return cValues_.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			cValues_[key] = value;
		}
	}

	public enum NetworkReachability
	{
		NotReachable,
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork,
	}

	public enum SystemLanguage
	{
		Chinese,
		English,
		Korean,
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = string.Empty;

		// The device's state; the host may set it.
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.Chinese;

		public static string dataPath
		{
			get { return System.IO.Path.Combine(Environment.CurrentDirectory, "Assets"); }
		}

		// No scene files exist: a level is only a name.
		public static bool CanStreamedLevelBeLoaded(string levelName)
		{
			return true;
		}

		public static void LoadLevel(string name)
		{
			Scene.LoadLevel(name);
		}

		public static AsyncOperation LoadLevelAsync(string levelName)
		{
			AsyncOperation cOperation = new AsyncOperation();
			Scene.LoadLevelNextFrame(levelName, cOperation);
			return cOperation;
		}

		// Ends the run after the current frame.
		public static void Quit()
		{
			Scene.bQuit_ = true;
		}
	}

	public static class Resources
	{
		// Art and prefabs are missing: a blank, inactive placeholder named after the path.
		public static Object Load(string path)
		{
			return new GameObject(path, false);
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			AsyncOperation cOperation = new AsyncOperation();
			cOperation.isDone = true;
			return cOperation;
		}
	}

	public static class SystemInfo
	{
		// Stable for the machine.
		public static string deviceUniqueIdentifier
		{
			get
			{
				byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName));
				return Convert.ToHexString(hash).ToLowerInvariant();
			}
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float fSeconds_;

		public WaitForSeconds(float seconds)
		{
			fSeconds_ = seconds;
		}
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal bool bDone_;
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	// Calls the stand-in of the named Java class: the C# class of the same full name in stubs/.
	public class AndroidJavaClass : IDisposable
	{
		Type cClass_;

		public AndroidJavaClass(string className)
		{
			cClass_ = Type.GetType(className, true);
		}

		public void CallStatic(string methodName, params object[] args)
		{
			cClass_.GetMethod(methodName).Invoke(null, args);
		}

		public void Dispose()
		{
		}
	}
}
