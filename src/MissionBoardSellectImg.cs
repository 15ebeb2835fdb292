/*
 * Remembers the selected toggle between showings. The static SelectNum, shared by all instances,
 * is saved on disable and restored on enable.
 */
using UnityEngine;

public class MissionBoardSellectImg : MonoBehaviour
{
    public tk2dUIToggleButtonGroup ToggleGroup;
    static int SelectNum = 0;

    void OnEnable()
    {
        ToggleGroup.SelectedIndex = SelectNum;
    }
    void OnDisable()
    {
        SelectNum = ToggleGroup.SelectedIndex;
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
