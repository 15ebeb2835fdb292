// Stand-in for 2D Toolkit's UI items: not the toolkit's code, only the members that the game's
// scripts call. The host clicks an item the way a touch would.
using System;
using UnityEngine;

public class tk2dUIItem : MonoBehaviour
{
	// Set in the inspector: the object that is sent the click message, and the message's name.
	public GameObject messageTarget;
	public string clickMessage = string.Empty;

	public event Action<tk2dUIItem> OnDownUIItem;
	public event Action OnClick;
	public event Action<tk2dUIItem> OnClickUIItem;

	// A touch that goes down and up on this item; nothing happens on an inactive object.
	public void Click()
	{
		if (!gameObject.activeInHierarchy)
		{
			return;
		}
		if (OnDownUIItem != null)
		{
			OnDownUIItem(this);
		}
		if (OnClick != null)
		{
			OnClick();
		}
		if (OnClickUIItem != null)
		{
			OnClickUIItem(this);
		}
		if (messageTarget != null && clickMessage != string.Empty)
		{
			messageTarget.SendMessage(clickMessage, this);
		}
	}
}

public class tk2dUIToggleButton : MonoBehaviour
{
	public bool IsOn;
}

public class tk2dUIToggleButtonGroup : MonoBehaviour
{
	public tk2dUIToggleButton[] ToggleBtns = new tk2dUIToggleButton[0];
	[SerializeField]
	int iSelectedIndex_;

	// Selecting one button turns it on and the others off.
	public int SelectedIndex
	{
		get { return iSelectedIndex_; }
		set
		{
			iSelectedIndex_ = value;
			for (int i = 0; i < ToggleBtns.Length; i++)
			{
				ToggleBtns[i].IsOn = i == value;
			}
		}
	}
}

public class tk2dUIScrollableArea : MonoBehaviour
{
	public float ContentLength;
}
