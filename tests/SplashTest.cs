/*
 * Walks the splash scene's language picker into the Title level. StartBehindCheck builds splash
 * with SplashScene.Build and runs Go_Title by hand. The tests then advance time, click a language,
 * and check the saved sLang_ value, the loaded level and the manager objects left behind. A saved
 * language skips the picker, and loading splash again must not add a second set of managers.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class SplashTest : GameTest
{
	// The try begins behind splash's app-id check: Start stays unrun and the test starts Go_Title.
	static splash StartBehindCheck()
	{
		splash cSplash = SplashScene.Build();
		cSplash.enabled = false;
		cSplash.StartCoroutine("Go_Title");
		return cSplash;
	}

	[Fact]
	public void PickerSavesTaiwanThenSignsInAndLoadsTitle()
	{
		splash cSplash = StartBehindCheck();
		Host.Run(1f);
		// After 1 s the picker's MainObject shows and the level is still splash.
		GameObject picker = GameObject.Find("SelectLanguage").transform.Find("MainObject").gameObject;
		Assert.True(picker.activeSelf);
		Assert.Equal("splash", Application.loadedLevelName);

		picker.transform.Find("Taiwan").GetComponent<tk2dUIItem>().Click();
		Assert.Equal("TW", PlayerPrefs.GetString("sLang_", ""));
		Assert.True(cSplash.InitLanguage);
		Assert.False(picker.activeSelf);

		// 0.5 s after the choice, Title is loaded. The pay script's private user id starts with
		// user-, the network and billing listeners are present, and the splash camera and picker
		// are gone.
		Host.Run(0.5f);
		Assert.Equal("Title", Application.loadedLevelName);
		NGamePayScript pay = MonoSingleton<NGamePayScript>.inst_noneCreate;
		Assert.NotNull(pay);
		string userID = (string)typeof(NGamePayScript).GetField("sNGameUserID_", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pay);
		Assert.StartsWith("user-", userID);
		Assert.NotNull(GameObject.Find("NetworkManager"));
		Assert.NotNull(GameObject.Find("GoogleIABEventListener"));
		Assert.Null(GameObject.Find("Main Camera"));
		Assert.Null(GameObject.Find("SelectLanguage"));
	}

	[Fact]
	public void SavedHongKongSkipsThePickerAndHongkongSavesHK()
	{
		PlayerPrefs.SetString("sLang_", "HK");
		StartBehindCheck();
		// With HK saved, the picker is skipped and Title loads within 1.5 s.
		Host.Run(1.5f);
		Assert.Equal("Title", Application.loadedLevelName);

		Host.Reset();
		StartBehindCheck();
		Host.Run(1f);
		GameObject.Find("SelectLanguage").transform.Find("MainObject/Hongkong").GetComponent<tk2dUIItem>().Click();
		Assert.Equal("HK", PlayerPrefs.GetString("sLang_", ""));
	}

	[Fact]
	public void ReloadedSplashKeepsTheFirstManagersOnly()
	{
		SplashScene.KeptManagers();
		Host.Step();
		string[] managers = { "NetworkManager", "NGamePayScript", "GoogleIABEventListener" };
		foreach (string name in managers)
		{
			// Renaming marks the first managers, so finding none under the plain names after the
			// reload shows no copies were added.
			GameObject.Find(name).name = "Kept" + name;
		}
		Application.LoadLevel("splash");
		SplashScene.KeptManagers();
		Host.Step();
		foreach (string name in managers)
		{
			Assert.Null(GameObject.Find(name));
			Assert.NotNull(GameObject.Find("Kept" + name));
		}
	}
}
