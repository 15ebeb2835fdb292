using UnityEngine;

/// <summary>
/// The mini-games' way back: saves and leaves for "Store", where the mini-games start.
/// </summary>
public class Option : MonoBehaviour
{
    public void Btn_Back()
    {
        MonoSingleton<DataSave>.inst.GameSave();
        Application.LoadLevel("Store");
    }
}
