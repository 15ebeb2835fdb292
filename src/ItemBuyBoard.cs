/*
 * Shows a purchase dialog for one item slot, setting its icon, quantity and gem price when
 * enabled. Buying deducts the gems, plays the gem animation, adds ItemCount to that slot's "ITEM"
 * PlayerPrefs count and refreshes both item displays before closing; without enough gems it opens
 * the in-app purchase board.
 */
using UnityEngine;

public class ItemBuyBoard : MonoSingleton<ItemBuyBoard> 
{

    public int SelectItem;

    public int ItemCount;
    public int ItemPrice;

    public tk2dSprite Item;
    public tk2dTextMesh ItemCountText;
    public tk2dTextMesh[] RubyCountText;
    public tk2dSprite BuyText;
    public tk2dTextMesh[] BuyTextMesh;

    void OnEnable()
    {
        // Slot index to sprite name; ItemPackBuyBoard.Item_Save uses the inverse of this mapping,
        // so both must change together. An index outside 0..7 leaves the previous sprite.
        switch (SelectItem)
        {
            case 0:
                Item.spriteId = Item.GetSpriteIdByName("bbb0001");
                break;
            case 1:
                Item.spriteId = Item.GetSpriteIdByName("bbb0004");
                break;
            case 2:
                Item.spriteId = Item.GetSpriteIdByName("bbb0005");
                break;
            case 3:
                Item.spriteId = Item.GetSpriteIdByName("bbb0002");
                break;
            case 4:
                Item.spriteId = Item.GetSpriteIdByName("bbb0003");
                break;
            case 5:
                Item.spriteId = Item.GetSpriteIdByName("bbb0006");
                break;
            case 6:
                Item.spriteId = Item.GetSpriteIdByName("bbb0007");
                break;
            case 7:
                Item.spriteId = Item.GetSpriteIdByName("bbb0008");
                break;
            

        }
        ItemCountText.text = ItemCount.ToString();
        for (int i = 0; i < RubyCountText.Length; i++)
        {
            RubyCountText[i].text = ItemPrice.ToString();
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
        // The check allows equality, e.g. 30 gems buy a 30-gem item and leave 0.
        if (DataSave.inst.RubyNum() >= ItemPrice)
        {
            RubyInfo.inst.FastRubyChange(-ItemPrice, false);
            // Caps only the number of flying gem effects at 10; the price itself stays as it is.
            RubyInfo.inst.RubyMove(System.Math.Min(ItemPrice, 10), RubyInfo.inst.RubyObject.transform.position.pZ(-5), this.transform.position.pZ(RubyInfo.inst.RubyObject.transform.position.z - 5));

            // Adds to the stored total, e.g. 3 owned plus ItemCount 5 stores 8.
            int ItemTotal = PlayerPrefs.GetInt("ITEM" + SelectItem, 0) + ItemCount;
            PlayerPrefs.SetInt("ITEM" + SelectItem, ItemTotal);

            // Both views reread PlayerPrefs, so this must come after the write above.
            ItemBoardManager.inst.ChangeCount();
            CurrentITEM.inst.ChangeCount();

            this.gameObject.SetActive(false);
        }
        else
        {
            DataSave.inst.InAppBoardOn();
        }
        
    }
}
