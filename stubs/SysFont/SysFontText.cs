// Stand-in for the SysFont plug-in's text component (text drawn with the device's fonts): only the
// members that the game's scripts call. Nothing is drawn.
using UnityEngine;

public class SysFontText : MonoBehaviour
{
	public string Text = string.Empty;
	public int FontSize;
}
