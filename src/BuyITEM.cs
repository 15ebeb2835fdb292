using UnityEngine;

/// <summary>
/// An item shop button's amount and price.
/// </summary>
public class BuyITEM : MonoBehaviour
{
    public int ItemCount;
    public int ItemPrice;
}
