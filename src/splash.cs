using UnityEngine;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Text;

using GoogleMobileAds;
using GoogleMobileAds.Api;
using BraroRa;
using Facebook;

public delegate void ADCallback(bool bSuccess);

public enum AdType
{
    eUnity,
    eVungle,
    eSize,
    eNone,
}

public enum AdCategory
{
    eInGameItem,
    eRetry,

    eSize,
}

public class splash : MonoBehaviour {
    public GameObject GoogleLogo;
    public GameObject MyLogo;
    public bool InitLanguage=false;

	[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint = "_StartLogin")]
	private static extern void _StartLogin();
	
	[System.Runtime.InteropServices.DllImport ("__Internal", EntryPoint = "_StartLogin2")]
	private static extern void _StartLogin2(string sAppID, string sLanguage);

	void CheckFacebookAppID()
	{
		if (FB.AppId != "YOUR_FACEBOOK_APP_ID")
		{
			Debug.Log("Facebook AppID is not matched");
			Application.Quit();
		}
	}

	void CheckScene()
	{
		string[] asScene = Directory.GetFiles (Application.dataPath + "/_SCENES", "*.unity", SearchOption.AllDirectories);
		for (int i=0; i<asScene.Length; i++)
		{
			string sSceneName = Path.GetFileNameWithoutExtension(asScene[i]);
			if (Application.CanStreamedLevelBeLoaded(sSceneName) == false)
			{
				throw new System.InvalidOperationException(string.Format("{0} is not exist", sSceneName));
			}
		}
	}

    void Awake()
    {
        PlayerPrefs.SetInt("noad", 0);
        string sLang = PlayerPrefs.GetString("sLang_", string.Empty);
        if (sLang == "HK" || sLang == "TW")
        {
            InitLanguage = true;
        }
    }

    void Start()
    {
        tk2dSprite GameLogoSprite = GoogleLogo.GetComponent<tk2dSprite>();
        GoogleLogo.SetActive(true);
        GameLogoSprite.spriteId = GameLogoSprite.GetSpriteIdByName("Zensaro");
        AdHelper.Initialize();

        Time.timeScale = 1;
        Debug.Log (string.Format ("{0}:{1}", Camera.main.pixelWidth, Camera.main.pixelHeight));

        FB.Init(FacebookInitComplete);

        StartCoroutine("Go_Title");
    }

    void FacebookInitComplete()
    {
        print("Facebook Init Complete");
        CheckFacebookAppID();
    }
	
	IEnumerator Go_Title()
	{
        if (GoogleLogo.activeSelf)
        {
            yield return new WaitForSeconds(1f);
            GoogleLogo.SetActive(false);

            MyLogo.SetActive(true);
        }
        else
        {
            MyLogo.SetActive(true);
        }

        yield return new WaitForSeconds(0.2f);

	    if(!InitLanguage)
	        {
	            GameObject.Find("SelectLanguage").GetComponent<LanguageSelectScript>().Open();
	            while(!InitLanguage)
	            {
	                yield return new WaitForSeconds(0.2f);
	            }
	        }

        ProcessLogin();
	}

	void ProcessLogin()
	{
		
#if UNITY_ANDROID
		using(AndroidJavaClass jc = new AndroidJavaClass("com.zensaro.ziohelper.MainActivity"))
		{
			jc.CallStatic("Initialize", 5, 26);
		}
#else

#endif
	}

    public void OnLoginComplete(string sNGameUserID)
	{
		NGamePayScript.inst.SetNGameUserID(sNGameUserID);
		Application.LoadLevel("Title");
	}

}
