/*
 * Keeps the in-game item slots in step with the per-slot counts stored in PlayerPrefs under "ITEM"
 * plus the slot index, the same keys the buy boards write to. Outside rank mode each slot shows
 * its real count; in rank mode it shows only 1 or 0, and iUsedItemList allows each slot one use
 * per rank game. Clicking a slot runs Item_EventOn, which either selects it and shows its help
 * panel or opens the item shop. EventOff ends a selection, marks a rank-mode use, persists counts
 * through SaveItem and refreshes every slot through ChangeCount.
 */
using UnityEngine;
using BraroRa;
public class CurrentITEM : MonoSingleton<CurrentITEM>
{
    public tk2dTextMesh[] m_CurrentItemText;
    public int[] m_CurrentItemCount ;
    public bool ItemSelect;
    public int ItemNumber;
    public GameObject ItemBG;
    public GameObject m_Star;
    public tk2dUIItem[] Select_Item;
    public tk2dTextMesh ITEM_InfoText;
    public GameObject[] Help_ITEM;

    /// <summary>
    /// Exactly 8 entries, matching the 8 fields GetUsedItemInRankGame formats; 1 means the slot was
    /// used in the current rank game and only ResetUsedItemInRankGame clears it.
    /// </summary>
    public int[] iUsedItemList; // 랭크게임에서 사용됐는지 체크

    void Awake()
    {
        iUsedItemList = new int[8];
    }

    void OnEnable()
    {
        ITEM_InfoText.renderer.enabled = false;
        // Sized from m_CurrentItemText, and Select_Item and Help_ITEM are indexed by the same slot
        // number, so those arrays must be at least as long.
        m_CurrentItemCount = new int[m_CurrentItemText.Length];
        for (int i = 0; i <m_CurrentItemText.Length ; i++)
        {
            m_CurrentItemCount[i] = PlayerPrefs.GetInt("ITEM" + i, 0);
            if (LevelManager.inst.eRankMode == eRankMode.Off)
            {
                // A negative stored count is clamped to 0 in memory only; the stored value is
                // rewritten on the next SaveItem.
                if (m_CurrentItemCount[i] <= 0)
                {
                    m_CurrentItemCount[i] = 0;
                    Select_Item[i].GetComponent<tk2dSprite>().color = new Color(0.509803921568627f, 0.509803921568627f, 0.509803921568627f);
                }
                else Select_Item[i].GetComponent<tk2dSprite>().color = Color.white;
                m_CurrentItemText[i].SetText(string.Empty+ m_CurrentItemCount[i] );
            }
            else
            {
                // Rank mode shows availability, not quantity: any positive count displays as "1"
                // and the slot keeps its normal color.
                if (m_CurrentItemCount[i] > 0)
                {
                    m_CurrentItemText[i].text = "1";
                    Select_Item[i].GetComponent<tk2dSprite>().color = Color.white;
                }
                else
                {
                    m_CurrentItemText[i].text = "0";
                    Select_Item[i].GetComponent<tk2dSprite>().color = new Color(0.509803921568627f, 0.509803921568627f, 0.509803921568627f);
                }
            }

            
          
            if (Select_Item.Length > 0)
            {
                // Removed first so that a re-enable keeps a single subscription.
                Select_Item[i].OnClickUIItem -= Item_EventOn;
                Select_Item[i].OnClickUIItem += Item_EventOn;
            }
        }
        // One-time tutorial grant: the counts of slots 0 and 1 are overwritten (not added to) with
        // 2 and 1, persisted, and the flag is set so later enables skip this.
        if (DataSave.inst.iTutoItemReceived == 0)
        {
            m_CurrentItemCount[0] = 2;
            m_CurrentItemCount[1] = 1;
            SaveItem();
            DataSave.inst.iTutoItemReceived = 1;
        }
    }

    /// <summary>
    /// Reads the in-memory count, which reflects PlayerPrefs as of the last OnEnable or
    /// ChangeCount; an index outside 0..Length-1 throws.
    /// </summary>
    public int GetItem(int iIndex)
    {
        return m_CurrentItemCount[iIndex];
    }

    public string GetUsedItemInRankGame()
    {
        // For example, with only slot 2 used this returns "0,0,1,0,0,0,0,0".
        return string.Format("{0},{1},{2},{3},{4},{5},{6},{7}",iUsedItemList[0],iUsedItemList[1],iUsedItemList[2],iUsedItemList[3],iUsedItemList[4],iUsedItemList[5],iUsedItemList[6],iUsedItemList[7]);


    }
    public void ResetUsedItemInRankGame()
    {
        for (int i = 0; i < iUsedItemList.Length; i++)
        {
            iUsedItemList[i] = 0;
        }
    }

    /// <summary>
    /// Writes the new count straight to PlayerPrefs, then ChangeCount reloads every slot from
    /// PlayerPrefs, so in rank mode the label ends up as "1" or "0" rather than the raw sum.
    /// </summary>
    public void AddItem(int iIndex, int iValue)
    {
        m_CurrentItemCount[iIndex] += iValue;
        m_CurrentItemText[iIndex].SetText(string.Empty + m_CurrentItemCount[iIndex]);
        PlayerPrefs.SetInt("ITEM" + iIndex, m_CurrentItemCount[iIndex]);
        ChangeCount();
    }
    public void ChangeCount()
    {
        for (int i = 0; i < m_CurrentItemText.Length ; i++)
        {
            // PlayerPrefs is treated as the source of truth here, which picks up purchases that
            // ItemBuyBoard and ItemPackBuyBoard wrote directly.
            this.m_CurrentItemCount[i] = PlayerPrefs.GetInt("ITEM"+i, 0);
            this.m_CurrentItemText[i].SetText(string.Empty+m_CurrentItemCount[i]);
            if (LevelManager.inst.eRankMode == eRankMode.Off)
            {
                if (m_CurrentItemCount[i] <= 0)
                {
                    m_CurrentItemCount[i] = 0;
                    Select_Item[i].GetComponent<tk2dSprite>().color = new Color(0.509803921568627f, 0.509803921568627f, 0.509803921568627f);
                    
                } else Select_Item[i].GetComponent<tk2dSprite>().color = Color.white; 
            }
            else
            {
                // In rank mode a slot is greyed and shows "0" once it has been used this rank game
                // or when its count is 0.
                if (iUsedItemList[i] == 1 || m_CurrentItemCount[i] ==0)
                {
                    m_CurrentItemText[i].text = "0";
                    Select_Item[i].GetComponent<tk2dSprite>().color = new Color(0.509803921568627f, 0.509803921568627f, 0.509803921568627f);
                }
                else
                {
                    m_CurrentItemText[i].text = "1";
                    Select_Item[i].GetComponent<tk2dSprite>().color = Color.white;          
                }
            }

            
        }
    }
    public void SaveItem()
    {
        for (int i = 0; i < m_CurrentItemText.Length ; i++)
        {
            // Negatives become 0 before saving, e.g. a count of -1 is stored as 0.
            if (m_CurrentItemCount[i] <= 0)
            {
                m_CurrentItemCount[i] = 0;
            }
            PlayerPrefs.SetInt("ITEM" + i, m_CurrentItemCount[i]);
        }
        ChangeCount();
    }

    void Item_EventOn(tk2dUIItem Item)
    {
        for (int i = 0; i < Help_ITEM.Length; i++)
        {
            Help_ITEM[i].SetActive(false);
        }
        // Help panels are hidden first, so in the Store scene, or in GameScene while the tutorial
        // object exists, a click does nothing else.
        if (Application.loadedLevelName == "Store") { return; }
        if (Application.loadedLevelName == "GameScene" && GameManager1.inst.TutoManager != null) { return; }
        if (Application.loadedLevelName == "GameScene" || Application.loadedLevelName == "GameScene2")
        {
            if (GameManager1.inst.isEnd) { return; }
            GameManager1.inst.Gauge.ItemTouch();
        }

        //아이템 사용 실시간 판단
        if (LevelManager.inst.eRankMode != eRankMode.Off)
        {
            // The clicked object's name must be its slot index as digits; int.Parse throws on any
            // other name.
            int itemIndex  = int.Parse(Item.name);

            if (iUsedItemList[itemIndex] == 1) return;
        }

        DataSave.inst.ClickaudioPlay();
        // Clicking the selected slot again deselects it without marking a use; clicking a
        // different slot clears the old one and selects the new one.
        if (ItemSelect == true)
        {
            if (ItemNumber == int.Parse(Item.name))
            {
                Item_EventOff(ItemNumber);
                EventOff(false);
                return;
            }
            Item_EventOff(ItemNumber);
            ItemNumber = int.Parse(Item.name);
        }
        else
        {
            ItemNumber = int.Parse(Item.name);
        }
        
        // In rank mode before the rank game starts, clicks open the shop at that item's category
        // instead of selecting anything.
        if (LevelManager.inst.eRankMode != eRankMode.Off
            && GameManager1.inst.RankGameStart == false)
        {
            DataSave.inst.ShopBoard.GetComponent<ShopScript>().OpenItemShopWithCategory(ItemNumber);
            return;
        }

        // An empty slot opens the shop only outside rank mode; EventOff(false) then clears the
        // selection without counting a use.
        if (m_CurrentItemCount[ItemNumber] <= 0)
        {
            if (LevelManager.inst.eRankMode == eRankMode.Off)
            {
                DataSave.inst.ShopBoard.GetComponent<ShopScript>().OpenItemShopWithCategory(ItemNumber);
            }
            EventOff(false);
            return;
        }

        // The panel's z moves to -10 while a slot is selected; EventOff puts it back at 40.
        this.transform.position = this.transform.position.sZ(-10);
        ItemSelect = true;
        if (ItemBG != null)
        {
            ItemBG.SetActive(true);
        }
		if (m_Star != null)
		{
			m_Star.SetActive(true);
			m_Star.transform.localPosition = Item.transform.localPosition.pZ(-1);
		}
        ITEM_InfoText.transform.FindChild("SYSFONT/TEXT").GetComponent<SysFontText>().Text = Lang.Get("ITEMINFO_" + int.Parse(Item.name)); 
        ITEM_InfoText.gameObject.SetActive(true);
        Help_ITEM[int.Parse(Item.name)].SetActive(true);
    }

    /// <summary>
    /// The spider slot needs a scene-specific cancel call; other slots only clear the selection.
    /// </summary>
    public void Item_EventOff(int ItemNumber)
    {
        // Scenes not named here get no cancel call.
        if (ItemNumber == (int)MinorType.eSpider)
        {
            if (Application.loadedLevelName == "GameScene" || Application.loadedLevelName == "GameScene2" || Application.loadedLevelName == "RankGame") { GameManager1.inst.gm.SpiderCancel(); }
            else if (Application.loadedLevelName == "TimeGame") { TimeGameManager.inst.gm.SpiderCancel(); }
            else if (Application.loadedLevelName == "RunwayScene") { ModelWalking.inst.RGameSystem.SpiderCancel(); }
        }
        ItemSelect = false;
        ItemNumber = 0;
    }
    //아이템 사용 플래그 처리
    public void EventOff(bool bUsed = true)
    {
        // Only a confirmed use (the default true) in rank mode marks the slot, which later blocks
        // it in Item_EventOn and greys it in ChangeCount.
        if(bUsed && LevelManager.inst.eRankMode !=eRankMode.Off)
        {
            GalsafenDebug.Log(string.Format("Set Item Used {0}",ItemNumber));
            iUsedItemList[ItemNumber] = 1;
        }

        if (ItemBG != null)
        {
            m_Star.SetActive(false);
            ItemBG.SetActive(false);
        }
        ITEM_InfoText.gameObject.SetActive(false);
        for (int i = 0; i < Help_ITEM.Length; i++)
        {
            Help_ITEM[i].SetActive(false);
        }
        ItemSelect = false;
        ItemNumber = 0;
        // Persists whatever is currently in m_CurrentItemCount, clamped to zero, and refreshes
        // every slot's label and color.
        SaveItem();
        this.transform.position = this.transform.position.sZ(40);
    }

    public void Tuto_Item_EventOff()
    {
        // Clearing the reference also lifts the guard in Item_EventOn that ignores clicks in
        // GameScene while the tutorial object exists.
        Destroy(GameManager1.inst.TutoManager);
        GameManager1.inst.TutoManager = null;

        ITEM_InfoText.gameObject.SetActive(false);
        for (int i = 0; i < Help_ITEM.Length; i++)
        {
            Help_ITEM[i].SetActive(false);
        }
    }

    /// <summary>
    /// Tutorial selection skips the scene, rank-mode and count checks, and does not show the star
    /// marker.
    /// </summary>
    public void Tuto_Item_EventOn(int Item)
    {
        GameManager1.inst.TutoManager.SetActive(false);

        DataSave.inst.ClickaudioPlay();
        ItemNumber = Item;

        ITEM_InfoText.transform.FindChild("SYSFONT/TEXT").GetComponent<SysFontText>().Text = Lang.Get("ITEMINFO_" + Item);
        ITEM_InfoText.gameObject.SetActive(true);
        Help_ITEM[Item].SetActive(true);
        this.transform.position = this.transform.position.sZ(-10);
        ItemSelect = true;
        if (ItemBG != null)
        {
            ItemBG.SetActive(true);
        }
    }
}
