/*
 * Each time the object is enabled, a random one of seven failure lines goes into a system-font
 * text child and the FailText mesh is hidden.
 */
using UnityEngine;

public class FailTextSetting : MonoBehaviour
{
	public tk2dTextMesh FailText;
	string[] Text = new string[7];
	
	void OnEnable()
	{
		Text[0] = "這樣怎麼養家糊口呀！orz";
		Text[1] = "甘巴嗲~再多加加油吧！";
		Text[2] = "不覺得對不起冬己嗎？";
		Text[3] = "沒關係 下次能做得更好。";
		Text[4] = "不哭不哭~下一次一定能過關！";
		Text[5] = "哎呀 失敗了QAQ";
		Text[6] = "好失望唷>”<";
		// The int overload of Range excludes its top, giving 0 to 6.
		int index = Random.Range(0, Text.Length);
		transform.FindChild("SYSFONT/TEXT").GetComponent<SysFontText>().Text = Text[index];
		Transform tSysFont = transform.FindChild("SYSFONT");
		tSysFont.localPosition = tSysFont.localPosition.sY(0);
		FailText.renderer.enabled = false;
	}
}
