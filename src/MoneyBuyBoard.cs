/*
 * Trades rubies for gold. Each of four button handlers pulses its button and checks the ruby
 * count. It then either swaps rubies for gold with a flying-coin effect or opens the in-app
 * purchase board. b_Select blocks further taps until CloseBoard or OnDisable clears it; both also
 * stop coin movement on MoneyInfo and hide its coin clones.
 */
using UnityEngine;

public class MoneyBuyBoard : MonoBehaviour
{
    int RubyCount;
    public GameObject[] MoneyBtn;
    bool b_Select;

    void CloseBoard()
    {
        MonoSingleton<MoneyInfo>.inst.b_CoinMove = false;
        b_Select = false;
       // Coins are matched by the name Unity gives instantiated copies, so only children named
       // exactly "Coin(Clone)" are hidden.
       for(int i=0; i< MonoSingleton<MoneyInfo>.inst.transform.childCount; i++)
       {
           if (MonoSingleton<MoneyInfo>.inst.transform.GetChild(i).name.Equals("Coin(Clone)"))
           {
               MonoSingleton<MoneyInfo>.inst.transform.GetChild(i).gameObject.SetActive(false);
           }
       }
        // This GoldPopOff call is the one step OnDisable does not repeat.
        MonoSingleton<DataSave>.inst.GoldPopOff();
    }
    void OnDisable()
    {
        MonoSingleton<MoneyInfo>.inst.b_CoinMove = false;
        b_Select = false;
        for (int i = 0; i < MonoSingleton<MoneyInfo>.inst.transform.childCount; i++)
        {
            if (MonoSingleton<MoneyInfo>.inst.transform.GetChild(i).name.Equals("Coin(Clone)"))
            {
                MonoSingleton<MoneyInfo>.inst.transform.GetChild(i).gameObject.SetActive(false);
            }
        }
    }

    void gold0()
    {
        if (b_Select)
            return;
        b_Select = true;

        // The pulse scales the button to half size and back. Its completion calls CloseBoard, so
        // b_Select is cleared even when the purchase is refused.
        LeanTween.scale(MoneyBtn[0], Vector3.one * 0.5f, 0.2f).setLoopPingPong().setRepeat(2).setOnComplete(CloseBoard);
        RubyCount = MonoSingleton<DataSave>.inst.RubyNum();

        // The packages are: 1 ruby buys 1000 gold with 10 coins, 10 buy 10000 with 20, 50 buy
        // 50000 with 30, and 99 buy 100000 with 50. With 12 rubies, gold1 succeeds and leaves 2,
        // while gold2 opens the in-app board.
        if (RubyCount >= 1)
        {
           
            MonoSingleton<MoneyInfo>.inst.MoneyChange(1000);
            MonoSingleton<RubyInfo>.inst.RubyChange(-1);
            // Coins fly from a start point fixed per button to the CoinObject position. Both
            // points are set 5 units below this board's z.
            StartCoroutine(MonoSingleton<MoneyInfo>.inst.CoinMoving(10, new Vector3(0, 3.2f, transform.position.z - 5f), MonoSingleton<MoneyInfo>.inst.CoinObject.transform.position.sZ(transform.position.z - 5f)));
            CloseBoard();
        }
        else
        {
            MonoSingleton<DataSave>.inst.InAppBoardOn();
        }
    }
    void gold1()
    {
        if (b_Select)
            return;
        b_Select = true;

        LeanTween.scale(MoneyBtn[1], Vector3.one * 0.5f, 0.2f).setLoopPingPong().setRepeat(2).setOnComplete(CloseBoard);
        RubyCount = MonoSingleton<DataSave>.inst.RubyNum();

        if (RubyCount >= 10)
        {
            MonoSingleton<MoneyInfo>.inst.MoneyChange(10000);
            MonoSingleton<RubyInfo>.inst.RubyChange(-10);
            StartCoroutine(MonoSingleton<MoneyInfo>.inst.CoinMoving(20, new Vector3(0, -1.4f, transform.position.z - 5f), MonoSingleton<MoneyInfo>.inst.CoinObject.transform.position.sZ(transform.position.z - 5f)));
            CloseBoard();
        }
        else
        {
            MonoSingleton<DataSave>.inst.InAppBoardOn();
        }
    }
    void gold2()
    {
        if (b_Select)
            return;
        b_Select = true;

        LeanTween.scale(MoneyBtn[2], Vector3.one * 0.5f, 0.2f).setLoopPingPong().setRepeat(2).setOnComplete(CloseBoard);
        RubyCount = MonoSingleton<DataSave>.inst.RubyNum();

        if (RubyCount >= 50)
        {
            MonoSingleton<MoneyInfo>.inst.MoneyChange(50000);
            MonoSingleton<RubyInfo>.inst.RubyChange(-50);
            StartCoroutine(MonoSingleton<MoneyInfo>.inst.CoinMoving(30, new Vector3(0f, -6f, transform.position.z - 5f), MonoSingleton<MoneyInfo>.inst.CoinObject.transform.position.sZ(transform.position.z - 5f)));
            CloseBoard();
        }
        else
        {
            MonoSingleton<DataSave>.inst.InAppBoardOn();
        }
    }
    void gold3()
    {
        if (b_Select)
            return;
        b_Select = true;

        LeanTween.scale(MoneyBtn[3], Vector3.one * 0.5f, 0.2f).setLoopPingPong().setRepeat(2).setOnComplete(CloseBoard);
        RubyCount = MonoSingleton<DataSave>.inst.RubyNum();

        if (RubyCount >= 99)
        {
            MonoSingleton<MoneyInfo>.inst.MoneyChange(100000);
            MonoSingleton<RubyInfo>.inst.RubyChange(-99);
            StartCoroutine(MonoSingleton<MoneyInfo>.inst.CoinMoving(50, new Vector3(0, -10.6f, transform.position.z - 5f), MonoSingleton<MoneyInfo>.inst.CoinObject.transform.position.sZ(transform.position.z - 5f)));
            CloseBoard();
        }
        else
        {
            MonoSingleton<DataSave>.inst.InAppBoardOn();
        }
    }
}
