using UnityEngine;

/// <summary>
/// The match-3 scenes' manager, with only the members that the item bar and the shop use.
/// </summary>
public class GameManager1 : MonoSingleton<GameManager1>
{
    public GameSystem gm;
    public GameGauge Gauge;
    // The tutorial; null once it is over.
    public GameObject TutoManager;
    public bool RankGameStart;
    public bool isEnd;
}
