using System.Collections.Generic;

namespace BraroRa
{
	/// <summary>
	/// This build's Traditional Chinese texts by key, and sprite names for its language.
	/// </summary>
	public static class Lang
	{
		static readonly Dictionary<string, string> cTexts_ = new Dictionary<string, string>()
		{
			{ "HELP_INFO0", "把三個以上相同的布料連在一起，就能消除它們！" },
			{ "HELP_INFO1", "一次連起四個以上，就會做出特別的布料。" },
			{ "HELP_INFO2", "在步數用完之前，完成關卡的目標吧！" },
			{ "HELP_INFO3", "過不了關的時候，試試商店裡的道具。" },
			{ "HELP_INFO4", "做好的衣服可以在商店賣掉，換成金幣！" },
			{ "TITLESTORY0", "從前從前，有一個很愛做衣服的女孩。" },
			{ "TITLESTORY1", "她夢想著開一間屬於自己的服裝店。" },
			{ "TITLESTORY2", "可是她只有一台舊舊的縫紉機……" },
			{ "TITLESTORY3", "於是她決定一件一件慢慢做起。" },
			{ "TITLESTORY4", "每做好一件衣服，夢想就更近一步。" },
			{ "TITLESTORY5", "一起來幫她完成夢想吧！" },
			{ "ITEMINFO_0", "別針：消除一塊選中的布料。" },
			{ "ITEMINFO_1", "起司：消除選中布料和它周圍的布料。" },
			{ "ITEMINFO_2", "蜘蛛：在選中的位置放下蜘蛛，消除一片布料。" },
			{ "ITEMINFO_3", "橫剪刀：消除選中的一整排布料。" },
			{ "ITEMINFO_4", "直剪刀：消除選中的一整列布料。" },
			{ "ITEMINFO_5", "十字炸彈：消除選中位置的橫排和直列。" },
			{ "ITEMINFO_6", "X炸彈：消除選中位置的兩條斜線。" },
			{ "ITEMINFO_7", "顏料：消除和選中布料同色的全部布料。" },
			{ "RETRY", "重試" },
			{ "OK_BUTTON", "確定" },
			{ "NETWORK_FAIL", "網路連線失敗，請確認網路後再試一次。" },
			{ "SHOP", "商店" },
			{ "GOLD", "金幣" },
			{ "RUBY", "紅寶石" },
			{ "ITEM", "道具" },
			{ "PACKAGE", "禮包" },
			{ "BUY", "購買" },
			{ "BUYITEM", "確定要購買嗎？" },
			{ "INAPP_REWARD", "獲得了 {0} 顆紅寶石！" },
			{ "STAGE_OPEN_TEXT", "要開啟下一個關卡嗎？" },
			{ "REQUEST_KEY", "向朋友要鑰匙" },
			{ "REQUEST_OPEN", "用紅寶石開啟" },
			{ "NETWORK_ERROR", "無法連上網路。" },
			{ "CONFIRM", "確認" },
		};

		// An unknown key reads as itself.
		public static string Get(string sKey)
		{
			string sText;
			return cTexts_.TryGetValue(sKey, out sText) ? sText : sKey;
		}

		/// <summary>
		/// The sprite of a picture with words, for the language: "next" gives "next-tw".
		/// </summary>
		public static string GetFileName(string sName, string sSuffix)
		{
			return sName + "-" + MonoSingleton<DataSave>.inst.LanguageData + sSuffix;
		}
	}
}
