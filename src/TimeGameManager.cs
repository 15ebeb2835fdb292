using UnityEngine;

/// <summary>
/// The time game's manager, with only the board that the item bar uses.
/// </summary>
public class TimeGameManager : MonoSingleton<TimeGameManager>
{
    public GameSystem gm;
}
