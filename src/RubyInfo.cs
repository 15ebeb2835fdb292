using UnityEngine;
using System.Collections;

/// <summary>
/// The ruby counter. The amount lives in DataSave and is saved on every change; rubies fly to
/// RubyObject, the counter's icon.
/// </summary>
public class RubyInfo : MonoSingleton<RubyInfo>
{
    public GameObject RubyObject;

    /// <summary>
    /// A purchase credit also sends its order and product ids to the server's log.
    /// </summary>
    public void FastRubyChange(int iRuby, bool bPurchase, string sOrderID = "", string sProductID = "")
    {
        DataSave.inst.Ruby += iRuby;
        DataSave.inst.GameSave();

        if (bPurchase)
        {
            Hashtable hash = new Hashtable();
            hash.Add("LogType", "RubyPurchase");
            hash.Add("UDID", SystemInfo.deviceUniqueIdentifier);
            hash.Add("OrderID", sOrderID);
            hash.Add("ProductID", sProductID);
            hash.Add("Ruby", iRuby);
            BraroRa.Utils.SendLog(hash);
        }
    }

    public void RubyChange(int iRuby, bool bPurchase = false)
    {
        FastRubyChange(iRuby, bPurchase);
    }

    /// <summary>
    /// Rubies fly from vFrom to vTo, 0.05 s apart, and are removed when they land.
    /// </summary>
    public void RubyMove(int iCount, Vector3 vFrom, Vector3 vTo)
    {
        for (int i = 0; i < iCount; i++)
        {
            GameObject cRuby = Instantiate(Resources.Load("Ruby")) as GameObject;
            cRuby.transform.parent = transform;
            cRuby.transform.position = vFrom;
            cRuby.SetActive(true);
            LeanTween.moveX(cRuby, vTo.x, 0.5f).setDelay(i * 0.05f).setUseEstimatedTime(true);
            LeanTween.moveY(cRuby, vTo.y, 0.5f).setDelay(i * 0.05f).setUseEstimatedTime(true).setOnComplete(() => Destroy(cRuby));
        }
    }
}
