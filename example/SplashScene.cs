using UnityEngine;

/// <summary>
/// The first scene, splash, as Unity loads it (no scene file exists here): objects are created
/// inactive, given their components and inspector fields, then activated. The managers that are
/// kept across levels are built here too.
/// </summary>
public static class SplashScene
{
	public static splash Build()
	{
		Application.LoadLevel("splash");

		GameObject camera = Inactive("Main Camera", null);
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();
		splash cSplash = camera.AddComponent<splash>();
		cSplash.GoogleLogo = Inactive("GoogleLogo", null);
		cSplash.GoogleLogo.AddComponent<tk2dSprite>();
		cSplash.MyLogo = Inactive("MyLogo", null);

		GameObject select = Inactive("SelectLanguage", null);
		select.AddComponent<AudioSource>();
		GameObject main = Inactive("MainObject", select);
		Child("Taiwan", main).AddComponent<tk2dUIItem>();
		Child("Hongkong", main).AddComponent<tk2dUIItem>();
		select.AddComponent<LanguageSelectScript>();

		camera.SetActive(true);
		select.SetActive(true);
		KeptManagers();
		return cSplash;
	}

	/// <summary>
	/// NetworkManager, NGamePayScript and GoogleIABEventListener with the children they look up.
	/// </summary>
	public static void KeptManagers()
	{
		GameObject network = Inactive("NetworkManager", null);
		GameObject popup = Child("NetworkFailPopup", network);
		Text("RetryButton/Message/Text", popup);
		Text("OkButton/Message/Text", popup);
		Text("Message/Text", popup);
		Button("RetryButton", popup, network, "NetworkFailPopupRetryClicked");
		Button("OkButton", popup, network, "NetworkFailPopupOkClicked");
		Child("BlackBack", network);
		network.AddComponent<NetworkManager>();

		GameObject pay = Inactive("NGamePayScript", null);
		Child("BlackBoard", pay);
		GameObject reward = Child("RewardPopup", pay);
		Text("Message/Text", reward);
		Button("BtnPinkmini", reward, pay, "GetRewardClicked");
		Child("BtnPinkmini/BtnTEXT", reward).AddComponent<tk2dSprite>();
		pay.AddComponent<NGamePayScript>();

		GameObject billing = Inactive("GoogleIABEventListener", null);
		billing.AddComponent<GoogleIABEventListener>();

		network.SetActive(true);
		pay.SetActive(true);
		billing.SetActive(true);
	}

	static GameObject Inactive(string name, GameObject parent)
	{
		GameObject o = Child(name, parent);
		o.SetActive(false);
		return o;
	}

	// Creates what is missing of a path such as "OkButton/Message/Text" under parent.
	public static GameObject Child(string path, GameObject parent)
	{
		Transform current = parent == null ? null : parent.transform;
		foreach (string name in path.Split('/'))
		{
			Transform next = current == null ? null : current.Find(name);
			if (next == null)
			{
				next = new GameObject(name).transform;
				next.parent = current;
			}
			current = next;
		}
		return current.gameObject;
	}

	static void Text(string path, GameObject parent)
	{
		Child(path, parent).AddComponent<SysFontText>();
	}

	static void Button(string path, GameObject parent, GameObject target, string method)
	{
		tk2dUIItem item = Child(path, parent).AddComponent<tk2dUIItem>();
		item.messageTarget = target;
		item.clickMessage = method;
	}
}
