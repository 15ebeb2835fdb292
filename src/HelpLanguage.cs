/*
 * Drives a five-page help panel. The LEFT and RIGHT buttons step a page index from 0 to 4 and
 * slide the Contents child to match. When a slide ends, CurrentCheck refreshes which arrows show
 * and the localized page text. Click handlers are attached in OnEnable and removed in OnDisable,
 * so each enable wires them exactly once.
 */
using UnityEngine;

public class HelpLanguage : MonoSingleton<HelpLanguage>
{
    public tk2dSprite HelpTitle;
    GameObject Contents;
    SysFontText Tuto;
    /// <summary>
    /// Current page index; the button handlers keep it between 0 and 4.
    /// </summary>
    int PosX;
    public tk2dUIItem RightBtnObject;
    public tk2dUIItem LeftBtnObject;

    void OnEnable()
    {
        RightBtnObject = transform.FindChild("RIGHT").GetComponent<tk2dUIItem>();
        LeftBtnObject = transform.FindChild("LEFT").GetComponent<tk2dUIItem>();
        RightBtnObject.OnClick += RightBtnEvent;
        LeftBtnObject.OnClick += LeftBtnEvent;
        // Every enable starts again at the first page.
        PosX = 0;
        LeftBtnObject.gameObject.SetActive(false);
        RightBtnObject.gameObject.SetActive(true);

        Contents = transform.FindChild("Contents").gameObject;
        Contents.transform.localPosition = Contents.transform.localPosition.sX(0f);
        Tuto = transform.FindChild("Base/Text").GetComponent<SysFontText>();
        Tuto.Text = BraroRa.Lang.Get("HELP_INFO0");

        HelpTitle.spriteId = HelpTitle.GetSpriteIdByName(BraroRa.Lang.GetFileName("how", ""));
    }
    void OnDisable()
    {
        RightBtnObject.OnClick -= RightBtnEvent;
        LeftBtnObject.OnClick -= LeftBtnEvent;
    }
    public void BtnX()
    {
        Destroy(gameObject);
    }
    void LeftBtnEvent()
    {
        if (PosX > 0)
        {
            MonoSingleton<DataSave>.inst.ClickaudioPlay();
            // Cancelling the running slide first means a quick second tap starts a new tween from
            // wherever Contents is now.
            LeanTween.cancel(Contents);
            PosX--;
            // Each page sits 20 units further left, so page 3 slides Contents to local X -60. The
            // tween runs on real time, so it moves even when Time.timeScale is zero.
            LeanTween.moveLocalX(Contents, (PosX * -20), 0.2f).setUseEstimatedTime(true).setOnComplete(CurrentCheck);
        }
    }
    void RightBtnEvent()
    {
        if (PosX < 4)
        {
            MonoSingleton<DataSave>.inst.ClickaudioPlay();
            LeanTween.cancel(Contents);
            PosX++;
            LeanTween.moveLocalX(Contents, (PosX * -20), 0.2f).setUseEstimatedTime(true).setOnComplete(CurrentCheck);

        }
    }
    /// <summary>
    /// Runs only when a slide completes, so the old arrows and text stay during the 0.2 s tween.
    /// Page 0 hides LEFT and page 4 hides RIGHT. The text key is HELP_INFO plus the page, for
    /// example HELP_INFO4.
    /// </summary>
    void CurrentCheck()
    {
        if (PosX == 0)
            LeftBtnObject.gameObject.SetActive(false);
        else
            LeftBtnObject.gameObject.SetActive(true);
        if (PosX == 4)
            RightBtnObject.gameObject.SetActive(false);
        else
            RightBtnObject.gameObject.SetActive(true);

        Tuto.Text = BraroRa.Lang.Get("HELP_INFO" + PosX);
    }
}
