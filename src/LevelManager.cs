using UnityEngine;

public enum eRankMode
{
    Off,
    Time,
    Turn
}

/// <summary>
/// The kind of the game being played: Off outside ranked games.
/// </summary>
public class LevelManager : MonoSingleton<LevelManager>
{
    public eRankMode eRankMode = eRankMode.Off;
}
