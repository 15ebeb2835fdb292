// Stand-in for the LeanTween tweening library: not the library's code, only the members that the
// game's scripts call. Real tweens on the engine's frames, driven by a kept "~LeanTween" object.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Only five ease types here; LeanTween's own enum has many more, so a script naming another one
/// does not compile against this stub.
/// </summary>
public enum LeanTweenType
{
	linear,
	easeOutBack,
	easeInBack,
	easeOutExpo,
	easeInOutSine,
}

public class LTDescr
{
	internal GameObject cTarget_;
	internal Func<Vector3> cGet_;
	internal Action<Vector3> cSet_;
	internal Vector3 vFrom_;
	internal Vector3 vTo_;
	internal float fTime_;
	internal float fDelay_;
	internal float fPassed_;
	internal bool bStarted_;
	internal bool bRealTime_;
	internal bool bPingPong_;
	// Legs to run (a ping-pong's 2 is there and back); 0 runs a ping-pong until cancelled.
	internal int iLegs_;
	internal int iLeg_;
	internal LeanTweenType eEase_ = LeanTweenType.linear;

	public Action onComplete;

	public LTDescr setEase(LeanTweenType easeType)
	{
		eEase_ = easeType;
		return this;
	}

	public LTDescr setUseEstimatedTime(bool useEstimatedTime)
	{
		bRealTime_ = useEstimatedTime;
		return this;
	}

	public LTDescr setOnComplete(Action onComplete)
	{
		this.onComplete = onComplete;
		return this;
	}

	public LTDescr setLoopPingPong()
	{
		bPingPong_ = true;
		return this;
	}

	public LTDescr setRepeat(int repeat)
	{
		iLegs_ = repeat;
		return this;
	}

	public LTDescr setLoopCount(int loopCount)
	{
		iLegs_ = loopCount;
		return this;
	}

	public LTDescr setDelay(float delay)
	{
		fDelay_ = delay;
		return this;
	}

	internal float Ease(float t)
	{
		const float s = 1.70158f;
		switch (eEase_)
		{
			case LeanTweenType.easeOutBack:
				t -= 1f;
				return t * t * ((s + 1f) * t + s) + 1f;
			case LeanTweenType.easeInBack:
				return t * t * ((s + 1f) * t - s);
			case LeanTweenType.easeOutExpo:
				return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
			case LeanTweenType.easeInOutSine:
				return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
			default:
				return t;
		}
	}

	// Advances the tween; true when its last leg has ended.
	internal bool Advance(float dt)
	{
		if (!bStarted_)
		{
			fDelay_ -= dt;
			if (fDelay_ > 0f)
			{
				return false;
			}
			dt = -fDelay_;
			vFrom_ = cGet_();
			bStarted_ = true;
		}
		fPassed_ += dt;
		while (true)
		{
			float fRatio = fTime_ <= 0f ? 1f : Math.Min(fPassed_ / fTime_, 1f);
			bool bBack = bPingPong_ && iLeg_ % 2 == 1;
			cSet_(bBack ? vTo_ + (vFrom_ - vTo_) * Ease(fRatio) : vFrom_ + (vTo_ - vFrom_) * Ease(fRatio));
			if (fRatio < 1f)
			{
				return false;
			}
			iLeg_++;
			if (!(bPingPong_ && iLegs_ == 0) && iLeg_ >= Math.Max(iLegs_, 1))
			{
				return true;
			}
			fPassed_ -= fTime_;
		}
	}
}

public class LeanTween : MonoBehaviour
{
	static List<LTDescr> cTweens_ = new List<LTDescr>();
	static LeanTween cRunner_;

	static LTDescr Add(GameObject gameObject, Func<Vector3> cGet, Action<Vector3> cSet, Vector3 vTo, float time)
	{
		if (cRunner_ == null)
		{
			// A new run: the old tweens went with the old runner.
			cTweens_.Clear();
			GameObject cObject = new GameObject("~LeanTween");
			DontDestroyOnLoad(cObject);
			cRunner_ = cObject.AddComponent<LeanTween>();
		}
		LTDescr cTween = new LTDescr();
		cTween.cTarget_ = gameObject;
		cTween.cGet_ = cGet;
		cTween.cSet_ = cSet;
		cTween.vTo_ = vTo;
		cTween.fTime_ = time;
		cTweens_.Add(cTween);
		return cTween;
	}

	void Update()
	{
		foreach (LTDescr cTween in cTweens_.ToArray())
		{
			if (!cTweens_.Contains(cTween))
			{
				continue;
			}
			if (cTween.cTarget_ == null)
			{
				cTweens_.Remove(cTween);
				continue;
			}
			if (cTween.Advance(cTween.bRealTime_ ? Time.unscaledDeltaTime : Time.deltaTime))
			{
				cTweens_.Remove(cTween);
				if (cTween.onComplete != null)
				{
					cTween.onComplete();
				}
			}
		}
	}

	public static LTDescr moveLocalX(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		return Add(gameObject, () => new Vector3(t.localPosition.x, 0f, 0f), v => t.localPosition = new Vector3(v.x, t.localPosition.y, t.localPosition.z), new Vector3(to, 0f, 0f), time);
	}

	public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		return Add(gameObject, () => new Vector3(t.localPosition.y, 0f, 0f), v => t.localPosition = new Vector3(t.localPosition.x, v.x, t.localPosition.z), new Vector3(to, 0f, 0f), time);
	}

	public static LTDescr moveX(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		return Add(gameObject, () => new Vector3(t.position.x, 0f, 0f), v => t.position = new Vector3(v.x, t.position.y, t.position.z), new Vector3(to, 0f, 0f), time);
	}

	public static LTDescr moveY(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		return Add(gameObject, () => new Vector3(t.position.y, 0f, 0f), v => t.position = new Vector3(t.position.x, v.x, t.position.z), new Vector3(to, 0f, 0f), time);
	}

	public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
	{
		Transform t = gameObject.transform;
		return Add(gameObject, () => t.localScale, v => t.localScale = v, to, time);
	}

	public static LTDescr rotateZ(GameObject gameObject, float to, float time)
	{
		Transform t = gameObject.transform;
		return Add(gameObject, () => new Vector3(t.localEulerAngles.z, 0f, 0f), v => t.localEulerAngles = new Vector3(t.localEulerAngles.x, t.localEulerAngles.y, v.x), new Vector3(to, 0f, 0f), time);
	}

	// Drops the object's tweens without their onComplete.
	public static void cancel(GameObject gameObject)
	{
		cTweens_.RemoveAll(cTween => cTween.cTarget_ == gameObject);
	}

	public static bool isTweening(GameObject gameObject)
	{
		return cTweens_.Exists(cTween => cTween.cTarget_ == gameObject);
	}
}
