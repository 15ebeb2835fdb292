using System;
using UnityEngine;
using Xunit;

// The engine is static: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts on a reset engine.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected GameTest()
	{
		Host.Reset();
	}

	public virtual void Dispose()
	{
		Host.Reset();
	}
}

/// <summary>
/// A test with the game's server stand-in on loopback, GAME_SERVER_URL pointing at it.
/// </summary>
public abstract class ServerTest : GameTest
{
	protected readonly GameServer Server = new GameServer();

	protected ServerTest()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", Server.Url);
	}

	public override void Dispose()
	{
		Environment.SetEnvironmentVariable("GAME_SERVER_URL", null);
		Server.Dispose();
		base.Dispose();
	}
}

/// <summary>
/// Builds scene objects as Unity loads them: inactive roots, children and components from paths
/// such as "MainObject/Title/Text:SysFontText", inspector fields set, then activated.
/// </summary>
public static class S
{
	public static GameObject Root(string name, params string[] paths)
	{
		GameObject root = new GameObject(name);
		root.SetActive(false);
		foreach (string path in paths)
		{
			Path(root, path);
		}
		return root;
	}

	// Adds what is missing of "A/B:Type1,Type2" under root; returns B.
	public static GameObject Path(GameObject root, string spec)
	{
		string[] parts = spec.Split(':');
		Transform current = parts[0] == "" ? root.transform : SplashScene.Child(parts[0], root).transform;
		if (parts.Length > 1)
		{
			foreach (string type in parts[1].Split(','))
			{
				Type t = typeof(DataSave).Assembly.GetType(type, true);
				if (current.gameObject.GetComponent(t) == null)
				{
					current.gameObject.AddComponent(t);
				}
			}
		}
		return current.gameObject;
	}

	public static T Add<T>(GameObject root, string path = "") where T : Component
	{
		GameObject o = Path(root, path);
		return o.GetComponent<T>() ?? o.AddComponent<T>();
	}

	public static T Get<T>(GameObject root, string path) where T : class
	{
		return root.transform.Find(path).GetComponent<T>();
	}

	public static GameObject Find(GameObject root, string path)
	{
		return root.transform.Find(path).gameObject;
	}

	// A button whose click sends method to target, as wired in the inspector.
	public static tk2dUIItem Button(GameObject root, string path, GameObject target, string method)
	{
		tk2dUIItem item = Add<tk2dUIItem>(root, path);
		item.messageTarget = target;
		item.clickMessage = method;
		return item;
	}

	public static void Click(GameObject root, string path)
	{
		Get<tk2dUIItem>(root, path).Click();
	}

	/// <summary>
	/// The save data and the ruby and gold counters, awake, with the given saved rubies.
	/// </summary>
	public static DataSave Counters(int rubies = 0)
	{
		PlayerPrefs.SetInt("Ruby", rubies);
		GameObject save = Root("DataSave");
		save.AddComponent<AudioSource>();
		DataSave data = save.AddComponent<DataSave>();
		GameObject ruby = Root("RubyInfo", "Icon");
		ruby.AddComponent<RubyInfo>().RubyObject = Find(ruby, "Icon");
		GameObject money = Root("MoneyInfo", "Icon");
		money.AddComponent<MoneyInfo>().CoinObject = Find(money, "Icon");
		save.SetActive(true);
		ruby.SetActive(true);
		money.SetActive(true);
		return data;
	}
}
