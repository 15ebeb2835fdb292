/*
 * Drives an inventory panel that registers itself with DataSave on wake. Each icon is labelled
 * with its count from CurrentITEM and each description with localized text, and the panel starts
 * hidden at zero scale. Opening shows the backdrop, refreshes counts and scales the panel up.
 * Closing or the back button hides the backdrop and scales it down, deactivating it at the end.
 * Clicking an icon makes it the only selected one.
 */
using UnityEngine;
using System.Collections.Generic;

public class InventoryScript : MonoBehaviour
{
	protected GameObject cMainObject_;
	protected GameObject cBack_;
	protected GameObject cStar_;
	protected List<GameObject> cIconList_ = new List<GameObject>();
	protected List<GameObject> cDescList_ = new List<GameObject>();

	void Awake()
	{
		MonoSingleton<DataSave>.inst.InventoryBoard = gameObject;
		
		this.cMainObject_ = transform.Find("MainObject").gameObject;
		this.cBack_ = transform.Find("Back").gameObject;
		this.cStar_ = cMainObject_.transform.Find("Inven/Star").gameObject;
		
		GameObject cIconParent = cMainObject_.transform.Find("Inven/Icons").gameObject;
		foreach (Transform trIcons in cIconParent.transform)
		{
			this.cIconList_.Add(trIcons.gameObject);
			// Icon children must be named by their integer item index, or ToInt32 throws;
			// RefreshItemCounts parses the same names again.
			int iIndex = System.Convert.ToInt32(trIcons.name);
			int iCount = MonoSingleton<CurrentITEM>.inst.GetItem(iIndex);
			tk2dTextMesh cCountMesh = trIcons.transform.Find("Count").GetComponent<tk2dTextMesh>();					
			cCountMesh.text = iCount.ToString();
		}

		GameObject cDescParent = cMainObject_.transform.Find("Inven/Desc").gameObject;
		foreach (Transform trDesc in cDescParent.transform)
		{
			this.cDescList_.Add(trDesc.gameObject);
			GameObject cSysFontText = trDesc.transform.Find("Text").gameObject;
			// A description child named N reads the language key ITEMINFO_N.
			cSysFontText.GetComponent<SysFontText>().Text = BraroRa.Lang.Get("ITEMINFO_" + trDesc.name);
		}

		cMainObject_.transform.localScale = Vector3.zero;
		cMainObject_.SetActive(false);
		cBack_.SetActive(false);
	}

	void OpenInventoryClicked()
	{
		MonoSingleton<DataSave>.inst.ClickaudioPlay();

		this.cBack_.SetActive(true);
		this.RefreshItemCounts();
		this.Open();
	}

	void CloseInventoryClicked()
	{
		MonoSingleton<DataSave>.inst.ClickaudioPlay();

		this.cBack_.SetActive(false);
		this.Close();
	}

	public void BackButtonClicked()
	{
		MonoSingleton<DataSave>.inst.ClickaudioPlay();

		this.cBack_.SetActive(false);
		this.Close();
	}

	void Open()
	{
		// A close still shrinking would hide the panel when it ends.
		LeanTween.cancel(this.cMainObject_);
		this.cMainObject_.SetActive(true);
		// Estimated time lets the tween run even while Time.timeScale is 0.
		LTDescr tween = LeanTween.scale(this.cMainObject_, Vector3.one, 0.3f);
		tween.setEase(LeanTweenType.easeOutBack);
		tween.setUseEstimatedTime(true);
	}

	void Close()
	{
		LTDescr tween = LeanTween.scale(this.cMainObject_, Vector3.zero, 0.3f);
		tween.setEase(LeanTweenType.easeInBack);
		tween.setUseEstimatedTime(true);
		tween.onComplete += () =>
		{
			this.cMainObject_.SetActive(false);
		};
	}

	void RefreshItemCounts()
	{
		foreach (GameObject item in this.cIconList_)
		{
			int iIndex = System.Convert.ToInt32(item.name);
			int iCount = MonoSingleton<CurrentITEM>.inst.GetItem(iIndex);
			tk2dTextMesh cCountMesh = item.transform.Find ("Count").GetComponent<tk2dTextMesh>();					
			cCountMesh.text = iCount.ToString();
		}
	}

	void OnClick(tk2dUIItem cObject)
	{
		print("on click");

		// Moves the star onto the clicked icon, with pZ(-0.1f) applied to its position.
		this.cStar_.transform.position = cObject.transform.position.pZ(-0.1f);

		// Every icon is reset to normal size and off, then the clicked one is enlarged by 10% and
		// turned on, leaving exactly one selected.
		foreach (GameObject item in this.cIconList_)
		{
			item.transform.localScale = Vector3.one;
			item.GetComponent<tk2dUIToggleButton>().IsOn = false;
		}

		cObject.transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
		cObject.GetComponent<tk2dUIToggleButton>().IsOn = true;
	}
}
