/*
 * Localizes the result panels at start. Two notice meshes are hidden so their system-font children
 * show fixed text. Seven sprites lose their system-font children and switch to art looked up by
 * name.
 */
using UnityEngine;

public class GameSceneLanguage : MonoBehaviour
{

	public tk2dSprite MoveSprite;
	public tk2dSprite MoreBtn;
	public tk2dSprite ReplayBtn;
	public tk2dSprite FailTitle;
	public tk2dSprite SuccessTitle;
	public tk2dSprite SellBtn;
	public tk2dSprite NoSellBtn;
	public tk2dSprite NoShopBtn;
	public tk2dTextMesh NoSellText;
	public tk2dTextMesh NoShopText;
	
	protected SysFontText NoSellText_;
	protected SysFontText NoShopText_;

	void Start()
	{
		// The tk2d meshes stay hidden so only their SYSFONT children render; activating those
		// children is what makes the notices visible.
		NoSellText.renderer.enabled = false;
		NoShopText.renderer.enabled = false;
		NoSellText.transform.FindChild("SYSFONT").gameObject.SetActive(true);
		NoShopText.transform.FindChild("SYSFONT").gameObject.SetActive(true);
		NoSellText.transform.localPosition = NoSellText.transform.localPosition.sY(0);
		NoShopText.transform.localPosition = NoShopText.transform.localPosition.sY(0);
		// Both lookups need a SysFontText under SYSFONT/TEXT; if the path is missing, FindChild
		// returns null and the following lines throw.
		NoSellText_ = NoSellText.transform.FindChild(@"SYSFONT/TEXT").GetComponent<SysFontText>();
		NoShopText_ = NoShopText.transform.FindChild(@"SYSFONT/TEXT").GetComponent<SysFontText>();
		NoSellText_.Text = "現在離開關卡的話\n下一次就要從頭開始\n重新製作衣服唷-";
		NoShopText_.Text = "就這樣走掉的話，\n這關的衣服\n就要重頭開始做唷！";
		// These sprites carry their wording in the image itself, so their system-font overlays are
		// switched off.
		MoreBtn.transform.FindChild("SYSFONT").gameObject.SetActive(false);
		ReplayBtn.transform.FindChild("SYSFONT").gameObject.SetActive(false);
		FailTitle.transform.FindChild("SYSFONT").gameObject.SetActive(false);
		SuccessTitle.transform.FindChild("SYSFONT").gameObject.SetActive(false);
		SellBtn.transform.FindChild("SYSFONT").gameObject.SetActive(false);
		NoSellBtn.transform.FindChild("SYSFONT").gameObject.SetActive(false);
		NoShopBtn.transform.FindChild("SYSFONT").gameObject.SetActive(false);
		
		// Each sprite takes the id of the name BraroRa.Lang.GetFileName returns for its base name,
		// so the art follows the language chosen there.
		MoveSprite.spriteId = (MoveSprite.GetSpriteIdByName(BraroRa.Lang.GetFileName("moves-new", string.Empty)));
		MoreBtn.spriteId = (MoreBtn.GetSpriteIdByName(BraroRa.Lang.GetFileName("5mor", string.Empty)));
		ReplayBtn.spriteId = (ReplayBtn.GetSpriteIdByName(BraroRa.Lang.GetFileName("replay", string.Empty)));
		FailTitle.spriteId = (FailTitle.GetSpriteIdByName(BraroRa.Lang.GetFileName("m-f", string.Empty)));
		SuccessTitle.spriteId = (SuccessTitle.GetSpriteIdByName(BraroRa.Lang.GetFileName("m-s", string.Empty)));
		SellBtn.spriteId = (SellBtn.GetSpriteIdByName(BraroRa.Lang.GetFileName("sell", string.Empty)));
		// The sell-skip and shop-skip buttons share the same next art.
		NoSellBtn.spriteId = (NoSellBtn.GetSpriteIdByName(BraroRa.Lang.GetFileName("next", string.Empty)));
		NoShopBtn.spriteId = (NoShopBtn.GetSpriteIdByName(BraroRa.Lang.GetFileName("next", string.Empty)));
	}
}
