using UnityEngine;
using System.Collections;

/// <summary>
/// The gold counter. The amount lives in DataSave and is saved on every change; coins fly to
/// CoinObject, the counter's icon, as children of this object named "Coin(Clone)".
/// </summary>
public class MoneyInfo : MonoSingleton<MoneyInfo>
{
    public GameObject CoinObject;
    // True while coins are being sent; clearing it stops the rest.
    public bool b_CoinMove;

    public void MoneyChange(int iMoney)
    {
        DataSave.inst.Money += iMoney;
        DataSave.inst.GameSave();
    }

    public IEnumerator CoinMoving(int iCount, Vector3 vFrom, Vector3 vTo)
    {
        b_CoinMove = true;
        for (int i = 0; i < iCount && b_CoinMove; i++)
        {
            GameObject cCoin = Instantiate(Resources.Load("Coin")) as GameObject;
            cCoin.transform.parent = transform;
            cCoin.transform.position = vFrom;
            cCoin.SetActive(true);
            LeanTween.moveX(cCoin, vTo.x, 0.5f).setUseEstimatedTime(true);
            LeanTween.moveY(cCoin, vTo.y, 0.5f).setUseEstimatedTime(true).setOnComplete(() => Destroy(cCoin));
            // A frame apart, so coins also fly in a paused shop.
            yield return null;
        }
        b_CoinMove = false;
    }
}
