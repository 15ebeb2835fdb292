/*
 * Lays out the left-side menu. Relocate first decides which children show, then stacks every
 * active child in a column and slides each one in with a staggered tween.
 */
using UnityEngine;

public class LeftUI : MonoBehaviour
{
  void Awake()
    {
        Relocate();
    }
    public void Relocate()
    {
        // ROOKIE is hidden once the NewYear2015 pref is non-zero; otherwise its active state is
        // left as it is.
        if (PlayerPrefs.GetInt("NewYear2015", 0) != 0)
        {
            transform.Find("ROOKIE").gameObject.SetActive(false);
        }
        
        // StarEvent shows only with an event state and a Korean system or game language.
        if ((MonoSingleton<DataSave>.inst.iStarEventState_ == 0) || (Application.systemLanguage != SystemLanguage.Korean && MonoSingleton<DataSave>.inst.iLangCode != (int)Localization.Language.Korean))
        {
            transform.Find("StarEvent").gameObject.SetActive(false);
        }
        else
        {
            transform.Find("StarEvent").gameObject.SetActive(true);
        }
        int Plus = 0;
        for (int i = 0; i < transform.childCount; i++)
        {
            if (!transform.GetChild(i).gameObject.activeSelf)
                continue;

            // Plus counts only active children, so hidden ones leave no gap. The third active
            // child goes to y = 15 - 8 = 7; Plus then becomes 3, so its slide starts after 0.6 s.
            transform.GetChild(i).localPosition = new Vector3(-25, 15 - 4 * Plus++, 0);

            LeanTween.moveLocalX(transform.GetChild(i).gameObject, -12.5f, 0.5f).setDelay(0.2f * (Plus)).setUseEstimatedTime(true).setEase(LeanTweenType.easeOutBack);
        }

    }
}
