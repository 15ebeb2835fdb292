/*
 * Localizes the store panel when it wakes. Three system-font labels get their text from language
 * keys, and the SYSFONT children under the image buttons are turned off. Each button sprite is
 * then swapped for a language-specific one named by BraroRa.Lang.GetFileName.
 */
using UnityEngine;

public class StoreLanguage : MonoBehaviour
{    
    tk2dFontData TextFontData;
    public tk2dSprite GameStart;
    public tk2dSprite Fee;
    public tk2dSprite DealingSell;
    public tk2dSprite DontSell;
    public tk2dSprite SwiftSell;
    public tk2dSprite[] MiniGameLangSprite;
    public tk2dSprite StageOpen_BuySprite;

    public tk2dTextMesh[] StageOpen_TEXT;
    public SysFontText StageKeyOpen_TEXT;
    public SysFontText StageOpen_Message;
    public SysFontText StageKeyRequest_TEXT;
    public tk2dSprite Fullshop_Next;


	void Awake ()
    {
        StageOpen_Message.Text = BraroRa.Lang.Get("STAGE_OPEN_TEXT");
        StageKeyRequest_TEXT.Text = BraroRa.Lang.Get("REQUEST_KEY");
        StageKeyOpen_TEXT.Text = BraroRa.Lang.Get("REQUEST_OPEN");

        for (int i = 0; i < MiniGameLangSprite.Length; i++)
        {
            // MiniGameLangSprite entries may lack a SYSFONT child. The seven single sprites below
            // must have one; otherwise FindChild returns null and the call throws.
            if (MiniGameLangSprite[i].transform.FindChild("SYSFONT") != null)
            {
                MiniGameLangSprite[i].transform.FindChild("SYSFONT").gameObject.SetActive(false);
            }
        }
        Fee.transform.FindChild("SYSFONT").gameObject.SetActive(false);
        GameStart.transform.FindChild("SYSFONT").gameObject.SetActive(false);
        Fullshop_Next.transform.FindChild("SYSFONT").gameObject.SetActive(false);
        StageOpen_BuySprite.transform.FindChild("SYSFONT").gameObject.SetActive(false);
        DealingSell.transform.FindChild("SYSFONT").gameObject.SetActive(false);
        DontSell.transform.FindChild("SYSFONT").gameObject.SetActive(false);
        SwiftSell.transform.FindChild("SYSFONT").gameObject.SetActive(false);

        for (int i = 0; i < MiniGameLangSprite.Length; i++)
        {
            // Every mini-game sprite shows the same start image.
            MiniGameLangSprite[i].spriteId = MiniGameLangSprite[i].GetSpriteIdByName(BraroRa.Lang.GetFileName("start", ""));
        }
        GameStart.spriteId = GameStart.GetSpriteIdByName(BraroRa.Lang.GetFileName("start", ""));
        // The id is looked up on GameStart, so it is the index of the next image in GameStart's
        // sprite collection.
        Fullshop_Next.spriteId = GameStart.GetSpriteIdByName(BraroRa.Lang.GetFileName("next", ""));
        StageOpen_BuySprite.spriteId = StageOpen_BuySprite.GetSpriteIdByName(BraroRa.Lang.GetFileName("buy", ""));
        Fee.spriteId = Fee.GetSpriteIdByName(BraroRa.Lang.GetFileName("use-dee", ""));
        DealingSell.spriteId = DealingSell.GetSpriteIdByName(BraroRa.Lang.GetFileName("deal", ""));
        // DontSell and SwiftSell share the q-sell base name and differ only in the -g suffix
        // passed to GetFileName.
        DontSell.spriteId =DontSell.GetSpriteIdByName(BraroRa.Lang.GetFileName("q-sell","-g"));
        SwiftSell.spriteId = SwiftSell.GetSpriteIdByName(BraroRa.Lang.GetFileName("q-sell", ""));
    }
}
