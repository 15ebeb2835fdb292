/*
 * A tappable tube that scales in and out and hides itself if left alone; a tap forwards to
 * PoolGameManager.AnimPlay.
 */
using UnityEngine;

public class tube : MonoBehaviour {
	public tk2dUIItem btn_Tube;

	void OnEnable()
	{
		btn_Tube.OnDownUIItem += ClickBox;
		LeanTween.scale(gameObject, Vector3.one, 0.4f).setLoopCount(2).setLoopPingPong().setOnComplete(destroy)
			.setEase(LeanTweenType.easeInOutSine);
	}
	void ClickBox(tk2dUIItem source)
	{
		// Cancelling stops the tween's completion callback from also firing.
		LeanTween.cancel(gameObject);
		MonoSingleton<PoolGameManager>.inst.AnimPlay();
		gameObject.SetActive(false);
	}

	void OnDisable()
	{
		btn_Tube.OnDownUIItem -= ClickBox;
		// Resets scale to zero so the next enable tweens up from nothing.
		transform.localScale = Vector3.zero;
	}

	void destroy()
	{
		gameObject.SetActive(false);
	}
}
