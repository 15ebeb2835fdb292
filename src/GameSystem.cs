using UnityEngine;

/// <summary>
/// The match-3 board, with only the members that other scripts use: its piece types and the cancel
/// of the spider item.
/// </summary>
public class GameSystem : MonoBehaviour
{
    public int NumOfActiveType;
    public PieceType[] pieceTypes;
    // The spider item waits for the cell it is put on.
    public bool b_SpiderSelect;

    public void SpiderCancel()
    {
        b_SpiderSelect = false;
    }
}

/// <summary>
/// One kind of piece; skin holds its look for each colour.
/// </summary>
[System.Serializable]
public class PieceType
{
    public GameObject[] skin;
}

/// <summary>
/// The play scenes' gauge; it counts the item touches made during the game.
/// </summary>
public class GameGauge : MonoBehaviour
{
    public int ItemTouchCount;

    public void ItemTouch()
    {
        ItemTouchCount++;
    }
}
