/*
 * Localizes the title-screen popups and story pages once, at Start. A switch on the language code
 * from DataSave picks sprite names ending in that code and sets fixed text for the gold, ruby,
 * sewing-machine and shop prompts. The th and tw cases hide those renderers instead, and tw
 * replaces the story images with system-font text. Afterwards, for any code, the next and buy
 * buttons get language-specific sprites and the four text meshes are committed.
 */
using UnityEngine;

public class TitleLanguage : MonoBehaviour
{
    
    public tk2dSprite GoldSprite;
    public tk2dTextMesh GoldText;

    public tk2dSprite RubySprite;
    public tk2dTextMesh RubyText;

    public tk2dSprite GoldPinSprite;
    public tk2dTextMesh GoldPinText;

    public tk2dSprite[] Story;
    /// <summary>
    /// Six slots, one per story page, filled only in the tw case.
    /// </summary>
    protected SysFontText[] StorySysfont = new SysFontText[6];

    public tk2dSprite NextBtnSprite;
    public tk2dSprite BuyShopSprite;
    public tk2dSprite BuyShopBtn;
    public tk2dTextMesh ShopText;

    tk2dFontData TextFontData;
    
    void Start()
    {
        // A code that matches no case leaves every sprite and text as set in the scene, apart from
        // the shared step after the switch. The cn, kor, jpn, eng, th and tw cases address
        // Story[0] to Story[5] directly, so Story must hold at least six sprites.
        switch (MonoSingleton<DataSave>.inst.LanguageData)
        {
            case "cn":
                GoldSprite.spriteId = GoldSprite.GetSpriteIdByName("buy-money-cn");
                GoldText.SetText("想使用红宝石 购买金币吗?");
                RubySprite.spriteId = RubySprite.GetSpriteIdByName("buy-ruby-cn");
                RubyText.SetText("红宝石不足. 要购买红宝石吗?");
                GoldPinSprite.spriteId = GoldPinSprite.GetSpriteIdByName("goldpin-cn");
                GoldPinText.SetText("购买缝纫机?");
                Story[0].spriteId = Story[0].GetSpriteIdByName("sina-001-cn");
                Story[1].spriteId = Story[1].GetSpriteIdByName("sina-002-cn");
                Story[2].spriteId = Story[2].GetSpriteIdByName("sina-003-cn");
                Story[3].spriteId = Story[3].GetSpriteIdByName("sina-004-cn");
                Story[4].spriteId = Story[4].GetSpriteIdByName("sina-005-cn");
                Story[5].spriteId = Story[5].GetSpriteIdByName("sina-006-cn");
                BuyShopSprite.spriteId = BuyShopSprite.GetSpriteIdByName("s-bg-001-cn");
                ShopText.SetText("商店营业才可以出售衣服噢");         
                break;
            case "kor":
                GoldSprite.spriteId = GoldSprite.GetSpriteIdByName("buy-money-kor");
                GoldText.SetText("루비를 이용해 돈을\n구매 하시겠어요?");
                RubySprite.spriteId = RubySprite.GetSpriteIdByName("buy-ruby-kor");
                RubyText.SetText("루비를 구매하시겠어요?");
                GoldPinSprite.spriteId = GoldPinSprite.GetSpriteIdByName("goldpin-kor");
                GoldPinText.SetText("재봉틀을 구매 하시겠어요?");
                // Korean story images are drawn at 85% size.
                for (int i = 0; i < Story.Length; i++)
                {
                    Story[i].scale = Vector3.one * 0.85f;
                }
                Story[0].spriteId = Story[0].GetSpriteIdByName("sina-001-kor");
                Story[1].spriteId = Story[1].GetSpriteIdByName("sina-002-kor");
                Story[2].spriteId = Story[2].GetSpriteIdByName("sina-003-kor");
                Story[3].spriteId = Story[3].GetSpriteIdByName("sina-004-kor");
                Story[4].spriteId = Story[4].GetSpriteIdByName("sina-005-kor");
                Story[5].spriteId = Story[5].GetSpriteIdByName("sina-006-kor");
                BuyShopSprite.spriteId = BuyShopSprite.GetSpriteIdByName("s-bg-001-kor");
                ShopText.SetText("상점을 열어야 옷을 팔 수 있어요,\n루비로 상점을 구매 하시겠어요??");
                break;
            case "jpn":
                GoldSprite.spriteId = GoldSprite.GetSpriteIdByName("buy-money-jpn");
                GoldText.SetText("ルビーを使って\nお金を購入しますか？");
                RubySprite.spriteId = RubySprite.GetSpriteIdByName("buy-ruby-jpn");
                RubyText.SetText("ルビーを購入しますか？");
                GoldPinSprite.spriteId = GoldPinSprite.GetSpriteIdByName("goldpin-jpn");
                GoldPinText.SetText("ミシンを購入しますか?");
                Story[0].spriteId = Story[0].GetSpriteIdByName("sina-001-jpn");
                Story[1].spriteId = Story[1].GetSpriteIdByName("sina-002-jpn");
                Story[2].spriteId = Story[2].GetSpriteIdByName("sina-003-jpn");
                Story[3].spriteId = Story[3].GetSpriteIdByName("sina-004-jpn");
                Story[4].spriteId = Story[4].GetSpriteIdByName("sina-005-jpn");
                Story[5].spriteId = Story[5].GetSpriteIdByName("sina-006-jpn");
                BuyShopSprite.spriteId = BuyShopSprite.GetSpriteIdByName("s-bg-001-jpn");
                ShopText.SetText("ショップを開かないと服を売れません。");
                break;
            case "eng":
                GoldSprite.spriteId = GoldSprite.GetSpriteIdByName("buy-money-eng");
                // Negative line spacing pulls the two English lines closer together.
                GoldText.LineSpacing = -0.5f;
                GoldText.SetText("Do you want to\nbuy the money using Ruby?");
                RubySprite.spriteId = RubySprite.GetSpriteIdByName("buy-ruby-eng");
                RubyText.LineSpacing = -0.5f;
                RubyText.SetText("Do you want to buy a ruby?");
                GoldPinSprite.spriteId = GoldPinSprite.GetSpriteIdByName("goldpin-eng");
                GoldPinText.LineSpacing = -0.5f;
                GoldPinText.SetText("Do you want to\nbuy a sewing machine?");
                Story[0].spriteId = Story[0].GetSpriteIdByName("sina-001-eng");
                Story[1].spriteId = Story[1].GetSpriteIdByName("sina-002-eng");
                Story[2].spriteId = Story[2].GetSpriteIdByName("sina-003-eng");
                Story[3].spriteId = Story[3].GetSpriteIdByName("sina-004-eng");
                Story[4].spriteId = Story[4].GetSpriteIdByName("sina-005-eng");
                Story[5].spriteId = Story[5].GetSpriteIdByName("sina-006-eng");
                BuyShopSprite.spriteId = BuyShopSprite.GetSpriteIdByName("s-bg-001-eng");
                ShopText.LineSpacing = -0.5f;
                // Only English enlarges the shop text, to 1.2 times.
                ShopText.scale = Vector3.one * 1.2f;
                ShopText.SetText("You can sell clothes\nafter opening a store.");
                break;
            case "th":
                // Thai shows none of these sprites or texts. GoldPin and BuyShopSprite keep their
                // scene images because this case does not touch them.
                GoldSprite.renderer.enabled = false;
                GoldText.renderer.enabled = false;
                RubySprite.renderer.enabled = false;
                RubyText.renderer.enabled = false;

                Story[0].renderer.enabled = false;
                Story[1].renderer.enabled = false;
                Story[2].renderer.enabled = false;
                Story[3].renderer.enabled = false;
                Story[4].renderer.enabled = false;
                Story[5].renderer.enabled = false;
                ShopText.renderer.enabled = false;
                break;
           case "tw":
                // The loop writes into the six-slot StorySysfont, so more than six Story entries
                // would throw here. Each page's text comes from the key TITLESTORY plus its index,
                // for example TITLESTORY2, at font size 60.
                for (int i = 0; i < Story.Length; i++)
                {
                    StorySysfont[i] = Story[i].transform.FindChild("SYSFONT/TEXT").GetComponent<SysFontText>();
                    StorySysfont[i].FontSize = 60;
                    StorySysfont[i].Text = BraroRa.Lang.Get(string.Format("TITLESTORY{0}", i));
                    // Moves the SYSFONT holder to local Y 0 inside its story sprite.
                    StorySysfont[i].transform.parent.localPosition = StorySysfont[i].transform.parent.localPosition.sY(0f);
                }
              
                // Disabling a sprite's own renderer does not hide its child objects, so the
                // system-font text set above stays visible in place of the image.
                Story[0].renderer.enabled = false;
                Story[1].renderer.enabled = false;
                Story[2].renderer.enabled = false;
                Story[3].renderer.enabled = false;
                Story[4].renderer.enabled = false;
                Story[5].renderer.enabled = false;
                ShopText.renderer.enabled = false;
                break;
        }

        
        // These two buttons always use image text, so their SYSFONT children are turned off before
        // the sprite swap.
        NextBtnSprite.transform.FindChild("SYSFONT").gameObject.SetActive(false);
        BuyShopBtn.transform.FindChild("SYSFONT").gameObject.SetActive(false);
        NextBtnSprite.spriteId = NextBtnSprite.GetSpriteIdByName(BraroRa.Lang.GetFileName("next", ""));
        BuyShopBtn.spriteId = BuyShopBtn.GetSpriteIdByName(BraroRa.Lang.GetFileName("buy", ""));

        // Commit rebuilds each text mesh with the text, spacing and scale changes made above, so
        // these calls come last.
        GoldText.Commit();
        RubyText.Commit();
        GoldPinText.Commit();
        ShopText.Commit();
    }

}
