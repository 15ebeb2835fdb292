/*
 * Keeps a StarBoard reference; enabling it does nothing.
 */
using UnityEngine;

public class SuccessTextSetting : MonoBehaviour
{
    public GameObject StarBoard;

    void OnEnable()
    {
    }
}
