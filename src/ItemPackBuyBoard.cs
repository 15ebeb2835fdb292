/*
 * Sells a bundle of three items for one gem price. Each bundled item is identified only by its
 * sprite's name, which Item_Save maps back to the matching "ITEM" plus index PlayerPrefs key,
 * using the inverse of ItemBuyBoard's index-to-sprite switch. On a successful purchase the gems
 * are deducted and animated, the three counts are added to storage, and both item displays reload
 * before the dialog closes. Without enough gems the in-app purchase board opens instead.
 */
using UnityEngine;
using BraroRa;
public class ItemPackBuyBoard : MonoSingleton<ItemPackBuyBoard> 
{

    public tk2dSprite FirstItem;
    public tk2dTextMesh FirstItemCountText;
    public int FirstItemCount;

    public tk2dSprite SecondItem;
    public tk2dTextMesh SecondItemCountText;
    public int SecondItemCount;

    public tk2dSprite ThirdItem;
    public tk2dTextMesh ThirdItemCountText;
    public int ThirdItemCount;

    public int RubyCount;

    public tk2dTextMesh[] RubyCountText;
    public tk2dSprite BuyText;
    public tk2dTextMesh[] BuyTextMesh;

    void OnEnable()
    {
        FirstItemCountText.text = FirstItemCount.ToString();
        SecondItemCountText.text = SecondItemCount.ToString();
        ThirdItemCountText.text = ThirdItemCount.ToString();
        for (int i = 0; i < RubyCountText.Length; i++)
        {
            RubyCountText[i].text = RubyCount.ToString();
            RubyCountText[i].Commit();
        }
        BuyText.renderer.enabled = false;
        for (int i = 0; i < BuyTextMesh.Length; i++)
        {
            BuyTextMesh[i].renderer.enabled = false;
        }
    }
    void Btn_EXIT()
    {
		DataSave.inst.ClickaudioPlay();
        this.gameObject.SetActive(false);
    }

    void Btn_BUY()
    {
        DataSave.inst.ClickaudioPlay();
        // Equality is enough to buy; the whole bundle costs RubyCount.
        if (DataSave.inst.RubyNum() >= RubyCount)
        {
            RubyInfo.inst.FastRubyChange(-RubyCount, false);
            // Limits the gem animation to 10; RubyCount itself stays the full price.
            RubyInfo.inst.RubyMove(System.Math.Min(RubyCount, 10), RubyInfo.inst.RubyObject.transform.position.pZ(-5), this.transform.position.pZ(RubyInfo.inst.RubyObject.transform.position.z - 5));

            // The slot each count goes to depends on the sprite currently assigned to that image,
            // not on any field here.
            Item_Save(this.FirstItem.CurrentSprite.name, FirstItemCount);
            Item_Save(this.SecondItem.CurrentSprite.name, SecondItemCount);
            Item_Save(this.ThirdItem.CurrentSprite.name, ThirdItemCount);

            // The displays reread PlayerPrefs, so they must refresh after the three saves.
            ItemBoardManager.inst.ChangeCount();
            CurrentITEM.inst.ChangeCount();

            this.gameObject.SetActive(false);
        }
        else
        {
            DataSave.inst.InAppBoardOn();
        }

    }

    /// <summary>
    /// A sprite name with no match adds nothing. Two bundled images with the same sprite add both
    /// counts to one slot, e.g. "bbb0004" twice with counts 2 and 3 raises ITEM1 by 5.
    /// </summary>
    void Item_Save(string SpriteName, int Count)
    {
        if (SpriteName == "bbb0001")
        {
            int ItemTotal = PlayerPrefs.GetInt("ITEM0", 0) + Count;
            PlayerPrefs.SetInt("ITEM0", ItemTotal);
        }
        if (SpriteName == "bbb0002")
        {
            int ItemTotal = PlayerPrefs.GetInt("ITEM3", 0) + Count;
            PlayerPrefs.SetInt("ITEM3", ItemTotal);
        }
        if (SpriteName == "bbb0003")
        {
            int ItemTotal = PlayerPrefs.GetInt("ITEM4", 0) + Count;
            PlayerPrefs.SetInt("ITEM4", ItemTotal);
        }
        if (SpriteName == "bbb0004")
        {
            int ItemTotal = PlayerPrefs.GetInt("ITEM1", 0) + Count;
            PlayerPrefs.SetInt("ITEM1", ItemTotal);
        }
        if (SpriteName == "bbb0005")
        {
            int ItemTotal = PlayerPrefs.GetInt("ITEM2", 0) + Count;
            PlayerPrefs.SetInt("ITEM2", ItemTotal);
        }
        if (SpriteName == "bbb0006")
        {
            int ItemTotal = PlayerPrefs.GetInt("ITEM5", 0) + Count;
            PlayerPrefs.SetInt("ITEM5", ItemTotal);
        }
        if (SpriteName == "bbb0007")
        {
            int ItemTotal = PlayerPrefs.GetInt("ITEM6", 0) + Count;
            PlayerPrefs.SetInt("ITEM6", ItemTotal);
        }
        if (SpriteName == "bbb0008")
        {
            int ItemTotal = PlayerPrefs.GetInt("ITEM7", 0) + Count;
            PlayerPrefs.SetInt("ITEM7", ItemTotal);
        }
    }
}
