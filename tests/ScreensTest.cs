/*
 * Checks the language and small display components on scenes built by hand. Screen<T> fills every
 * public field of T by reflection with a child named after the field, each carrying a SYSFONT/TEXT
 * label, so the component finds its targets when the root is activated. Sprites and Label then
 * read back sprite names and label texts. The tests cover the title, store and game word sprites,
 * help paging, Korean switches, random fail lines, the no-match pop-in, side-menu stacking, the
 * loading bounce and mission tab memory.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using BraroRa;
using UnityEngine;
using Xunit;

public class ScreensTest : GameTest
{
	// T on an inactive root, each object or component field set to a child of its name (arrays: n,
	// name + index) with a SYSFONT/TEXT label.
	static T Screen<T>(GameObject root, int n = 6) where T : Component
	{
		T b = root.AddComponent<T>();
		foreach (FieldInfo f in typeof(T).GetFields())
		{
			bool bArray = f.FieldType.IsArray;
			Type t = bArray ? f.FieldType.GetElementType() : f.FieldType;
			// Plain fields go through the same loop as a one-element array; arrays get n elements,
			// so n 6 names Story0 to Story5.
			Array a = Array.CreateInstance(t, bArray ? n : 1);
			for (int i = 0; i < a.Length; i++)
			{
				// S.Path returns the TEXT object; two parents up is the field's own child, so
				// Story2/SYSFONT/TEXT gives Story2.
				GameObject o = S.Path(root, f.Name + (bArray ? i.ToString() : "") + "/SYSFONT/TEXT:SysFontText").transform.parent.parent.gameObject;
				// GameObject fields take the object itself; component fields reuse a component
				// already there or add one.
				a.SetValue(t == typeof(GameObject) ? o : o.GetComponent(t) ?? o.AddComponent(t), i);
			}
			// Plain fields get the single element back out of the array.
			f.SetValue(b, bArray ? a : a.GetValue(0));
		}
		return b;
	}

	// "Field=sprite ...": each sprite field shows that sprite (and hides its label).
	static void Sprites(Component b, string pairs, bool bLabelsHidden)
	{
		foreach (string pair in pairs.Split(' '))
		{
			// p[0] names the field, p[1] the sprite expected on it.
			string[] p = pair.Split('=');
			object v = b.GetType().GetField(p[0]).GetValue(b);
			// A field holds one sprite or an array of them; every element is checked.
			foreach (tk2dSprite s in v as tk2dSprite[] ?? new[] { (tk2dSprite)v })
			{
				Assert.Equal(p[1], s.CurrentSprite.name);
				// The field name is the failure message; with bLabelsHidden false the label may
				// stay shown.
				Assert.True(!bLabelsHidden || !s.transform.Find("SYSFONT").gameObject.activeSelf, p[0]);
			}
		}
	}

	static SysFontText Label(GameObject root, string path)
	{
		return S.Get<SysFontText>(root, path + "/SYSFONT/TEXT");
	}

	[Fact]
	public void TitleStoreAndGameScreensShowTaiwanWordsAndSprites()
	{
		GameObject title = S.Root("Title"), store = S.Root("Store"), game = S.Root("Game");
		TitleLanguage cTitle = Screen<TitleLanguage>(title);
		// Store arrays get two elements, the other screens six.
		StoreLanguage cStore = Screen<StoreLanguage>(store, 2);
		Component cGame = Screen<GameSceneLanguage>(game);
		title.SetActive(true);
		store.SetActive(true);
		game.SetActive(true);
		Host.Step();

		// Each of the six story labels holds its TITLESTORY text at size 60 while the story
		// object's renderer is off.
		for (int i = 0; i < 6; i++)
		{
			Assert.Equal(Lang.Get("TITLESTORY" + i), Label(title, "Story" + i).Text);
			Assert.Equal(60, Label(title, "Story" + i).FontSize);
			Assert.False(cTitle.Story[i].renderer.enabled);
		}
		Sprites(cTitle, "NextBtnSprite=next-tw BuyShopBtn=buy-tw", true);

		Assert.Equal(Lang.Get("STAGE_OPEN_TEXT"), cStore.StageOpen_Message.Text);
		Assert.Equal(Lang.Get("REQUEST_KEY"), cStore.StageKeyRequest_TEXT.Text);
		Assert.Equal(Lang.Get("REQUEST_OPEN"), cStore.StageKeyOpen_TEXT.Text);
		Sprites(cStore, "MiniGameLangSprite=start-tw GameStart=start-tw Fullshop_Next=next-tw StageOpen_BuySprite=buy-tw Fee=use-dee-tw DealingSell=deal-tw DontSell=q-sell-tw-g SwiftSell=q-sell-tw", true);

		// Game labels are compared with fixed strings, not Lang lookups.
		Assert.Equal("現在離開關卡的話\n下一次就要從頭開始\n重新製作衣服唷-", Label(game, "NoSellText").Text);
		Assert.Equal("就這樣走掉的話，\n這關的衣服\n就要重頭開始做唷！", Label(game, "NoShopText").Text);
		Sprites(cGame, "MoveSprite=moves-new-tw MoreBtn=5mor-tw ReplayBtn=replay-tw FailTitle=m-f-tw SuccessTitle=m-s-tw SellBtn=sell-tw NoSellBtn=next-tw NoShopBtn=next-tw", false);
	}

	[Fact]
	public void HelpPagesSlideRightAndLeftThenXCloses()
	{
		// The arrows carry tk2dUIItem so S.Click works on them.
		GameObject help = S.Root("Help", "RIGHT:tk2dUIItem", "LEFT:tk2dUIItem", "Contents", "Base/Text:SysFontText");
		help.AddComponent<HelpLanguage>().HelpTitle = S.Add<tk2dSprite>(help, "Title");
		S.Button(help, "X", help, "BtnX");
		help.SetActive(true);
		SysFontText text = S.Get<SysFontText>(help, "Base/Text");
		Transform contents = S.Find(help, "Contents").transform;
		Assert.Equal(Lang.Get("HELP_INFO0"), text.Text);
		// Page 0 opens with the left arrow hidden.
		Assert.False(S.Find(help, "LEFT").activeSelf);

		// Four clicks, one frame each. Right after, the text still shows page 0; only when the 0.3
		// s slide ends does it show page 4, with contents at x -80 (20 per page) and the right
		// arrow hidden.
		for (int i = 0; i < 4; i++)
		{
			S.Click(help, "RIGHT");
			Host.Step();
		}
		Assert.Equal(Lang.Get("HELP_INFO0"), text.Text);
		Host.Run(0.3f);
		Assert.Equal(-80f, contents.localPosition.x, 3);
		Assert.False(S.Find(help, "RIGHT").activeSelf);
		Assert.Equal(Lang.Get("HELP_INFO4"), text.Text);

		// One page back: x -60 and page 3.
		S.Click(help, "LEFT");
		Host.Run(0.3f);
		Assert.Equal(-60f, contents.localPosition.x, 3);
		Assert.Equal(Lang.Get("HELP_INFO3"), text.Text);

		S.Click(help, "X");
		Host.Step();
		// After the X click and a frame the root is destroyed, so Unity's == reports it as null.
		Assert.True(help == null);
	}

	[Fact]
	public void SmallTextsFollowLanguageLevelAndSound()
	{
		foreach (bool bKorean in new[] { true, false })
		{
			// A Korean code hides Title and shows spriteTEXT; code 0 does the reverse.
			MonoSingleton<DataSave>.inst.iLangCode = bKorean ? (int)Localization.Language.Korean : 0;
			GameObject o = S.Root("Board", "Title", "spriteTEXT");
			o.AddComponent<KoreanTEXT>();
			o.SetActive(true);
			Host.Step();
			Assert.Equal(bKorean, !S.Find(o, "Title").activeSelf);
			Assert.Equal(bKorean, S.Find(o, "spriteTEXT").activeSelf);
		}

		GameObject fail = S.Root("Fail", "SYSFONT/TEXT:SysFontText");
		Screen<FailTextSetting>(fail);
		HashSet<string> lines = new HashSet<string>();
		// Each activation picks a line; 200 activations are expected to hit exactly seven
		// different ones.
		for (int i = 0; i < 200; i++)
		{
			fail.SetActive(true);
			lines.Add(S.Get<SysFontText>(fail, "SYSFONT/TEXT").Text);
			fail.SetActive(false);
		}
		Assert.Equal(7, lines.Count);

		GameObject angry = S.Root("NoMatch");
		NoMatchItem cNoMatch = Screen<NoMatchItem>(angry);
		angry.AddComponent<AudioSource>().clip = new AudioClip(1f);
		// The text board starts at y -8. After 1 s it has risen to 0, the madam is at -5.5, the
		// text at x 3.5, and two sounds have played.
		cNoMatch.TextBoard.transform.localPosition = new Vector3(0, -8, 0);
		angry.SetActive(true);
		Host.Run(1f);
		Assert.Equal("沒有能移動的地方啦。", Label(angry, "NoMatchText").Text);
		Assert.Equal(-5.5f, cNoMatch.madam.transform.localPosition.y, 3);
		Assert.Equal(0f, cNoMatch.TextBoard.transform.localPosition.y, 3);
		Assert.Equal(3.5f, cNoMatch.Text.transform.localPosition.x, 3);
		Assert.Equal(2, Host.SoundsPlayed);
		// With b_SBGX set, a second showing plays no sound, so the total stays 2.
		MonoSingleton<DataSave>.inst.b_SBGX = true;
		angry.SetActive(false);
		angry.SetActive(true);
		Host.Run(1f);
		Assert.Equal(2, Host.SoundsPlayed);

		foreach (string level in new[] { "Title", "Store" })
		{
			Application.LoadLevel(level);
			GameObject board = S.Root("ItemBoard");
			ItemBoardBtnText cBoard = Screen<ItemBoardBtnText>(board);
			board.SetActive(true);
			// The shop image shows in every level but Store.
			Assert.Equal(level != "Store", cBoard.ShopImage.activeSelf);
		}
	}

	// A new side menu (StarEvent hidden in the scene): "name y" of each shown button once slid in.
	static string Side()
	{
		// StarEvent is hidden in the scene before LeftUI wakes, so showing it again is LeftUI's
		// doing.
		GameObject root = S.Root("LeftUI", "ROOKIE", "StarEvent", "Roulette", "Gift");
		S.Find(root, "StarEvent").SetActive(false);
		root.AddComponent<LeftUI>();
		root.SetActive(true);
		// After 1.5 s each shown button has slid to x -12.5; the result lists name and y in child
		// order.
		Host.Run(1.5f);
		List<string> shown = new List<string>();
		foreach (Transform c in root.transform)
		{
			if (c.gameObject.activeSelf)
			{
				shown.Add(c.name + " " + c.localPosition.y);
				Assert.Equal(-12.5f, c.localPosition.x, 3);
			}
		}
		return string.Join(",", shown);
	}

	[Fact]
	public void SideMenuHidesEventsThenStacksAndSlidesTheRest()
	{
		PlayerPrefs.SetInt("NewYear2015", 1);
		PlayerPrefs.SetInt("iStarEventState_", 1);
		// Shown buttons stack down from y 15 in steps of 4. With the event pref at 1, only
		// Roulette and Gift show.
		Assert.Equal("Roulette 15,Gift 11", Side());

		PlayerPrefs.SetInt("NewYear2015", 0);
		// With the event pref off and star state 1, either a Korean system language or Chinese
		// with language code 2 shows all four.
		Application.systemLanguage = SystemLanguage.Korean;
		Assert.Equal("ROOKIE 15,StarEvent 11,Roulette 7,Gift 3", Side());
		Application.systemLanguage = SystemLanguage.Chinese;
		MonoSingleton<DataSave>.inst.iLangCode = 2;
		Assert.Equal("ROOKIE 15,StarEvent 11,Roulette 7,Gift 3", Side());
		// Star state 0 drops StarEvent, and the rest close up.
		MonoSingleton<DataSave>.inst.iStarEventState_ = 0;
		Assert.Equal("ROOKIE 15,Roulette 11,Gift 7", Side());
	}

	[Fact]
	public void LoadingBouncesInTurnAndMissionTabComesBack()
	{
		GameObject loading = S.Root("Loading");
		GameObject[] jump = Screen<LoadingObject>(loading, 3).JumpObject;
		Func<int, float> y = i => jump[i].transform.localPosition.y;
		loading.SetActive(true);
		// At 0.16 s the first two objects have left y 0 and the third has not, so they start in
		// turn.
		Host.Run(0.16f);
		Assert.True(y(0) > 0 && y(1) > 0 && y(2) == 0);
		Host.Run(2f);
		Assert.True(LeanTween.isTweening(jump[0]));
		// Deactivating the root stops the bounce: 0.5 s later no jump object is tweening.
		loading.SetActive(false);
		Host.Run(0.5f);
		Assert.DoesNotContain(jump, LeanTween.isTweening);

		GameObject board = S.Root("Mission");
		tk2dUIToggleButtonGroup group = Screen<MissionBoardSellectImg>(board).ToggleGroup;
		board.SetActive(true);
		// Selecting tab 2 on one board carries over to a new board built afterwards.
		group.SelectedIndex = 2;
		board.SetActive(false);
		board = S.Root("Mission");
		group = Screen<MissionBoardSellectImg>(board).ToggleGroup;
		board.SetActive(true);
		Assert.Equal(2, group.SelectedIndex);
	}
}
