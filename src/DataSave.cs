using UnityEngine;

/// <summary>
/// The save data and the scene's shared boards. Saved values are read back from PlayerPrefs when
/// this wakes and written by GameSave.
/// </summary>
public class DataSave : MonoSingleton<DataSave>
{
    public GameObject InAppBoard;
    public GameObject GoldPinBoard;
    public GameObject ShopBoard;
    public GameObject ItemBoard;
    public GameObject InventoryBoard;

    public AudioClip ClickAudio;
    public AudioClip CashAudio;

    // Text language of this build, for sprite names and Lang.
    public string LanguageData = "tw";
    public int iLangCode;

    // Sound off.
    public bool b_SBGX;

    public int Ruby;
    public int Money;
    public int ClearLevel;
    public int RouletteCount;
    public int SwimTimer;
    public int iTutoItemReceived;
    public int iStarEventState_;
    public int iGainDollEventPoint_;

    public bool b_GameClear;
    public bool b_ReviewRuby;

    /// <summary>
    /// "TW" or "HK" as picked in splash; read from PlayerPrefs, so a later pick is seen at once.
    /// </summary>
    public string sLang_
    {
        get { return PlayerPrefs.GetString("sLang_", string.Empty); }
    }

    void Awake()
    {
        iLangCode = PlayerPrefs.GetInt("iLangCode", iLangCode);
        b_SBGX = PlayerPrefs.GetInt("b_SBGX", 0) != 0;
        Ruby = PlayerPrefs.GetInt("Ruby", 0);
        Money = PlayerPrefs.GetInt("Money", 0);
        ClearLevel = PlayerPrefs.GetInt("ClearLevel", 0);
        RouletteCount = PlayerPrefs.GetInt("RouletteCount", 0);
        SwimTimer = PlayerPrefs.GetInt("SwimTimer", 0);
        iTutoItemReceived = PlayerPrefs.GetInt("iTutoItemReceived", 0);
        iStarEventState_ = PlayerPrefs.GetInt("iStarEventState_", 0);
        iGainDollEventPoint_ = PlayerPrefs.GetInt("iGainDollEventPoint_", 0);
    }

    // Saved when it goes with its level, so the next level's DataSave reads the same values.
    void OnDisable()
    {
        GameSave();
    }

    public void GameSave()
    {
        PlayerPrefs.SetInt("iLangCode", iLangCode);
        PlayerPrefs.SetInt("b_SBGX", b_SBGX ? 1 : 0);
        PlayerPrefs.SetInt("Ruby", Ruby);
        PlayerPrefs.SetInt("Money", Money);
        PlayerPrefs.SetInt("ClearLevel", ClearLevel);
        PlayerPrefs.SetInt("RouletteCount", RouletteCount);
        PlayerPrefs.SetInt("SwimTimer", SwimTimer);
        PlayerPrefs.SetInt("iTutoItemReceived", iTutoItemReceived);
        PlayerPrefs.SetInt("iStarEventState_", iStarEventState_);
        PlayerPrefs.SetInt("iGainDollEventPoint_", iGainDollEventPoint_);
    }

    public int RubyNum()
    {
        return Ruby;
    }

    // Credits rubies where no counter shows them.
    public void GainRuby(int iRuby)
    {
        Ruby += iRuby;
        GameSave();
    }

    public void ClickaudioPlay()
    {
        if (!b_SBGX && audio != null)
        {
            audio.PlayOneShot(ClickAudio);
        }
    }

    public void CashAudioPlay()
    {
        if (!b_SBGX && audio != null)
        {
            audio.PlayOneShot(CashAudio);
        }
    }

    public void InAppBoardOn()
    {
        InAppBoard.SetActive(true);
    }

    public void InAppBoardOff()
    {
        InAppBoard.SetActive(false);
    }

    public void GoldPinPopOff()
    {
        GoldPinBoard.SetActive(false);
    }

    // Hides the gold board, the one that holds MoneyBuyBoard.
    public void GoldPopOff()
    {
        MoneyBuyBoard cBoard = FindObjectOfType(typeof(MoneyBuyBoard)) as MoneyBuyBoard;
        if (cBoard != null)
        {
            cBoard.gameObject.SetActive(false);
        }
    }
}
