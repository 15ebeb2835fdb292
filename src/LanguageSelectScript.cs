/*
 * Lets the player pick between two language codes. Each button stores TW or HK under the sLang_
 * player pref and raises InitLanguage on the splash component of the main camera. Close then plays
 * this object's audio and hides the panel until Open is called again.
 */
using UnityEngine;

public class LanguageSelectScript : MonoBehaviour
{
    GameObject MainObject;

    tk2dUIItem TaiwanLang;
    tk2dUIItem HongkongLang;

    void Awake()
    {
        MainObject = transform.FindChild("MainObject").gameObject;

        TaiwanLang = MainObject.transform.FindChild("Taiwan").GetComponent<tk2dUIItem>();
        HongkongLang = MainObject.transform.FindChild("Hongkong").GetComponent<tk2dUIItem>();

        // A handler is hooked only when its child carries a tk2dUIItem.
        if (TaiwanLang != null)
        {
            TaiwanLang.OnClick += SelectTaiwan;
        }
        if (HongkongLang != null)
        {
            HongkongLang.OnClick += SelectHongkong;
        }
    }

    public void Open()
    {
        MainObject.SetActive(true);
    }

    void Close()
    {
        audio.Play();
        MainObject.SetActive(false);
    }

    void SelectTaiwan()
    {
        PlayerPrefs.SetString("sLang_", "TW");        
        Camera.main.GetComponent<splash>().InitLanguage = true;
        Close();
    }

    void SelectHongkong()
    {
        PlayerPrefs.SetString("sLang_", "HK");
        Camera.main.GetComponent<splash>().InitLanguage = true;
        Close();
    }
}
