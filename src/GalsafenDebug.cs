using UnityEngine;

/// <summary>
/// The game's debug log.
/// </summary>
public static class GalsafenDebug
{
    public static void Log(string sMessage)
    {
        Debug.Log(sMessage);
    }
}
