/*
 * Shows spriteTEXT for Korean and Title otherwise by deactivating the other child at start.
 */
using UnityEngine;

public class KoreanTEXT : MonoBehaviour
{
	void Start()
	{
		if (MonoSingleton<DataSave>.inst.iLangCode == (int)Localization.Language.Korean)
		{
			transform.FindChild("Title").gameObject.SetActive(false);
		}		
		else
		{
			transform.FindChild("spriteTEXT").gameObject.SetActive(false);
		}
	}
}
