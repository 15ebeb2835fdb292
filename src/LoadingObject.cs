/*
 * While enabled, makes each JumpObject entry hop in turn, forever.
 */
using UnityEngine;
using System.Collections;

public class LoadingObject : MonoBehaviour
{
    public GameObject[] JumpObject;
    void OnEnable()
    {
        StartCoroutine("Jumping");
    }
    IEnumerator Jumping()
    {
        while (true)
        {
            for (int i = 0; i < JumpObject.Length; i++)
            {
                // Each entry ping-pongs to local Y 2 and back, and the next one starts 0.1 s
                // later.
                LeanTween.moveLocalY(JumpObject[i], 2f, 0.2f).setLoopPingPong().setRepeat(2);
                yield return new WaitForSeconds(.1f);
            }
        }
    }
}
