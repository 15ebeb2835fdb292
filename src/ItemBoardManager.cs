/*
 * Slides the item board in, shows each slot's count from the shared "ITEM" plus index PlayerPrefs
 * keys, and places a star marker on the selected toggle button. ChangeCount reloads labels from
 * PlayerPrefs; SaveItem writes the in-memory counts first.
 */
using UnityEngine;

public class ItemBoardManager : MonoSingleton<ItemBoardManager> 
{

    public tk2dTextMesh[] m_CurrentItemText;
    public int[] m_CurrentItemCount;

    public ItemBuyBoard m_ItemBuyBoard;
    public tk2dTextMesh[] m_ItemInfoText;

	public tk2dUIToggleButtonGroup m_ToggleGroup;
    public Transform	m_Star;

    void OnEnable()
    {
		// Starts at x = 20 so the tween below can slide it to 0 and then call StarMove.
		this.transform.localPosition = this.transform.localPosition.sX(20f);

        m_CurrentItemCount = new int[m_CurrentItemText.Length];

        // Only slot 5's info text is shrunk to 0.8 scale for English.
        if (DataSave.inst.LanguageData == "eng") { m_ItemInfoText[5].scale = new Vector3(0.8f, 0.8f, 1.0f); }

        for (int i = 0; i < m_CurrentItemText.Length; i++)
        {
            m_CurrentItemCount[i] = PlayerPrefs.GetInt("ITEM" + i, 0);
            m_CurrentItemText[i].SetText(string.Empty +m_CurrentItemCount[i]);
            m_ItemInfoText[i].renderer.enabled = false;
        }


		// In Store the slide waits 0.5 s.
		if(Application.loadedLevelName=="Store")
		{
			LeanTween.moveLocalX(this.gameObject, 0, 0.3f).setDelay(0.5f).setEase(LeanTweenType.easeOutBack).setUseEstimatedTime(true)
                .setOnComplete(StarMove);
		}
		else
		{
			LeanTween.moveLocalX(this.gameObject, 0, 0.3f).setEase(LeanTweenType.easeOutBack).setUseEstimatedTime(true)
                .setOnComplete(StarMove);
		}
    }

	void StarMove()
	{
		// Parenting the star to the selected button makes it follow that button.
		m_Star.transform.parent = m_ToggleGroup.ToggleBtns[m_ToggleGroup.SelectedIndex].transform;
		m_Star.transform.localPosition = Vector3.zero.pZ(-0.01f);
	}

    public void ChangeCount()
    {
        for (int i = 0; i < m_CurrentItemText.Length; i++)
        {
            this.m_CurrentItemCount[i] = PlayerPrefs.GetInt("ITEM" + i, 0);
            this.m_CurrentItemText[i].SetText(string.Empty+ m_CurrentItemCount[i]);
        }
    }
    public void SaveItem()
    {
        for (int i = 0; i < m_CurrentItemText.Length; i++)
        {
            // Unlike CurrentITEM.SaveItem, negative counts are not clamped before writing.
            PlayerPrefs.SetInt("ITEM" + i, m_CurrentItemCount[i]);
        }
        ChangeCount();
    }

	void ItemTween()
	{
		m_Star.transform.position = m_ToggleGroup.ToggleBtns[m_ToggleGroup.SelectedIndex].transform.position.pZ(-0.01f);

		LeanTween.scale(m_ToggleGroup.ToggleBtns[m_ToggleGroup.SelectedIndex].gameObject, new Vector3(0.9f, 0.9f, 1), 0.1f).setLoopPingPong().setRepeat(2).setUseEstimatedTime(true)
            .setOnComplete(OriScale);
	}

	void OriScale()
	{
		for(int i=0; i<m_ToggleGroup.ToggleBtns.Length; i++)
		{			
			// Buttons still tweening keep their scale; all others snap back to 1.
			if(!LeanTween.isTweening(m_ToggleGroup.ToggleBtns[i].gameObject))
			{
				m_ToggleGroup.ToggleBtns[i].transform.localScale = Vector3.one;
			}
		}
	}
}
