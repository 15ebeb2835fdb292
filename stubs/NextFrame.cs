// Helper of the stand-ins (not outside code): runs a plug-in's answer at the next frame, as a
// device's answer reaches the game on a later frame, whatever level is loaded by then.
using System;
using UnityEngine;

internal class NextFrame : MonoBehaviour
{
	Action cAction_;

	internal static void Run(Action cAction)
	{
		GameObject cObject = new GameObject("~NextFrame");
		DontDestroyOnLoad(cObject);
		cObject.AddComponent<NextFrame>().cAction_ = cAction;
	}

	void Start()
	{
		Destroy(gameObject);
		cAction_();
	}
}
