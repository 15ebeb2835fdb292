// Stand-in for the Unity engine's player loop: the loaded objects, their messages, coroutines,
// invokes and destruction. Not Unity's code; it follows Unity's rules where the scripts rely on
// them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	internal static class Scene
	{
		class Routine
		{
			public MonoBehaviour cOwner;
			public string sName;
			public IEnumerator cBody;
			public object cWait;
			public float fUntil;
			public int iFrame;
			public Coroutine cHandle = new Coroutine();
		}

		class Pending
		{
			public MonoBehaviour cOwner;
			public string sMethod;
			public float fDue;
			public int iFrame;
		}

		static List<GameObject> cRoots_ = new List<GameObject>();
		static List<Routine> cRoutines_ = new List<Routine>();
		static List<Pending> cInvokes_ = new List<Pending>();
		static List<KeyValuePair<Object, float>> cDestroys_ = new List<KeyValuePair<Object, float>>();
		static Dictionary<string, MethodInfo> cMethods_ = new Dictionary<string, MethodInfo>();
		static string sNextLevel_;
		static AsyncOperation cNextLevelOperation_;
		internal static bool bQuit_;
		internal static int iFrame_;
		// While everything is torn down, an error in a message is logged and the rest goes on, as
		// in Unity.
		static bool bResetting_;

		internal static void AddRoot(GameObject cObject)
		{
			if (!cRoots_.Contains(cObject))
			{
				cRoots_.Add(cObject);
			}
		}

		internal static void RemoveRoot(GameObject cObject)
		{
			cRoots_.Remove(cObject);
		}

		internal static List<GameObject> AllObjects()
		{
			List<GameObject> cAll = new List<GameObject>();
			foreach (GameObject cRoot in cRoots_)
			{
				Collect(cRoot.transform, cAll);
			}
			return cAll;
		}

		static void Collect(Transform tObject, List<GameObject> cAll)
		{
			cAll.Add(tObject.gameObject);
			foreach (Transform tChild in tObject.cChildren_)
			{
				Collect(tChild, cAll);
			}
		}

		static List<MonoBehaviour> ActiveBehaviours()
		{
			List<MonoBehaviour> cAll = new List<MonoBehaviour>();
			foreach (GameObject cObject in AllObjects())
			{
				if (cObject.activeInHierarchy)
				{
					foreach (Component cComponent in cObject.cComponents_)
					{
						if (cComponent is MonoBehaviour)
						{
							cAll.Add((MonoBehaviour)cComponent);
						}
					}
				}
			}
			return cAll;
		}

		//==================Messages================
		// A message is found by name at any access level; a class's own method hides its base's.
		static MethodInfo FindMethod(Type type, string sName, int iArgs)
		{
			string sKey = type.FullName + ":" + sName + ":" + iArgs;
			MethodInfo cMethod;
			if (cMethods_.TryGetValue(sKey, out cMethod))
			{
				return cMethod;
			}
			for (Type t = type; cMethod == null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name == sName && m.GetParameters().Length <= iArgs && (cMethod == null || m.GetParameters().Length > cMethod.GetParameters().Length))
					{
						cMethod = m;
					}
				}
			}
			cMethods_[sKey] = cMethod;
			return cMethod;
		}

		// Calls the method with the arguments it takes; null where the behaviour has none.
		internal static object Call(MonoBehaviour cTarget, string sName, object[] aArgs)
		{
			aArgs = aArgs ?? new object[0];
			MethodInfo cMethod = FindMethod(cTarget.GetType(), sName, aArgs.Length);
			if (cMethod == null)
			{
				return null;
			}
			object[] aUsed = new object[cMethod.GetParameters().Length];
			Array.Copy(aArgs, aUsed, aUsed.Length);
			try
			{
				return cMethod.Invoke(cTarget, aUsed);
			}
			catch (TargetInvocationException e)
			{
				// Outside Reset, an exception thrown inside a message reaches the host's Step or
				// activation call, unlike Unity, which logs it and goes on with the other scripts.
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		// A message that returns IEnumerator starts as a coroutine, as in Unity.
		internal static void Send(MonoBehaviour cTarget, string sName, object[] aArgs)
		{
			IEnumerator cRoutine;
			try
			{
				cRoutine = Call(cTarget, sName, aArgs) as IEnumerator;
			}
			catch (Exception e) when (bResetting_)
			{
				Debug.Log(e);
				return;
			}
			if (cRoutine != null)
			{
				StartRoutine(cTarget, cRoutine, null);
			}
		}

		//==================Lifecycle================
		internal static void Wake(Component cComponent)
		{
			MonoBehaviour cBehaviour = cComponent as MonoBehaviour;
			if (cBehaviour == null || cBehaviour.bDestroyed_ || !cBehaviour.gameObject.activeInHierarchy)
			{
				return;
			}
			if (!cBehaviour.bAwake_)
			{
				cBehaviour.bAwake_ = true;
				Send(cBehaviour, "Awake", null);
			}
			if (cBehaviour.enabled && !cBehaviour.bDestroyed_ && cBehaviour.gameObject.activeInHierarchy)
			{
				Send(cBehaviour, "OnEnable", null);
			}
		}

		internal static void Activate(GameObject cObject)
		{
			foreach (Component cComponent in cObject.cComponents_.ToArray())
			{
				Wake(cComponent);
			}
			foreach (Transform tChild in cObject.transform.cChildren_.ToArray())
			{
				if (tChild.gameObject.activeInHierarchy)
				{
					Activate(tChild.gameObject);
				}
			}
		}

		// Runs OnDisable on the behaviours that were active and stops their coroutines and invokes.
		internal static void Deactivate(GameObject cObject)
		{
			foreach (Component cComponent in cObject.cComponents_.ToArray())
			{
				MonoBehaviour cBehaviour = cComponent as MonoBehaviour;
				if (cBehaviour != null)
				{
					StopAll(cBehaviour);
					if (cBehaviour.bAwake_ && cBehaviour.enabled)
					{
						Send(cBehaviour, "OnDisable", null);
					}
				}
			}
			foreach (Transform tChild in cObject.transform.cChildren_.ToArray())
			{
				if (tChild.gameObject.bActive_)
				{
					Deactivate(tChild.gameObject);
				}
			}
		}

		internal static void DestroyLater(Object cTarget, float fDelay)
		{
			cDestroys_.Add(new KeyValuePair<Object, float>(cTarget, Time.time + fDelay));
		}

		internal static void DestroyNow(Object cTarget)
		{
			if (cTarget == null)
			{
				return;
			}
			GameObject cObject = cTarget as GameObject;
			if (cObject != null)
			{
				if (cObject.activeInHierarchy)
				{
					Deactivate(cObject);
				}
				// No OnDestroy message is sent to destroyed behaviours here, unlike Unity, which
				// calls it on each behaviour that had received Awake.
				MarkDestroyed(cObject);
				cObject.transform.Detach();
				return;
			}
			Component cComponent = (Component)cTarget;
			MonoBehaviour cBehaviour = cComponent as MonoBehaviour;
			if (cBehaviour != null && cBehaviour.gameObject.activeInHierarchy)
			{
				StopAll(cBehaviour);
				if (cBehaviour.bAwake_ && cBehaviour.enabled)
				{
					Send(cBehaviour, "OnDisable", null);
				}
			}
			cComponent.gameObject.cComponents_.Remove(cComponent);
			cComponent.bDestroyed_ = true;
		}

		static void MarkDestroyed(GameObject cObject)
		{
			foreach (Component cComponent in cObject.cComponents_)
			{
				cComponent.bDestroyed_ = true;
				if (cComponent is MonoBehaviour)
				{
					StopAll((MonoBehaviour)cComponent);
				}
			}
			foreach (Transform tChild in cObject.transform.cChildren_)
			{
				MarkDestroyed(tChild.gameObject);
			}
			cObject.bDestroyed_ = true;
		}

		//==================Coroutines and invokes================
		internal static Coroutine StartRoutine(MonoBehaviour cOwner, IEnumerator cBody, string sName)
		{
			if (cOwner == null || !cOwner.gameObject.activeInHierarchy)
			{
				Debug.Log(string.Format("Coroutine couldn't be started because the game object '{0}' is inactive!", cOwner == null ? "null" : cOwner.name));
				return null;
			}
			Routine r = new Routine();
			r.cOwner = cOwner;
			r.sName = sName;
			r.cBody = cBody;
			cRoutines_.Add(r);
			Advance(r);
			return r.cHandle;
		}

		// Runs the routine up to its next yield.
		static void Advance(Routine r)
		{
			if (!r.cBody.MoveNext())
			{
				r.cHandle.bDone_ = true;
				return;
			}
			r.cWait = r.cBody.Current;
			r.iFrame = iFrame_;
			if (r.cWait is IEnumerator)
			{
				r.cWait = StartRoutine(r.cOwner, (IEnumerator)r.cWait, null);
			}
			else if (r.cWait is WaitForSeconds)
			{
				r.fUntil = Time.time + ((WaitForSeconds)r.cWait).fSeconds_;
			}
		}

		static bool IsReady(Routine r)
		{
			if (r.cWait is Coroutine)
			{
				return ((Coroutine)r.cWait).bDone_;
			}
			if (r.cWait is AsyncOperation)
			{
				return ((AsyncOperation)r.cWait).isDone;
			}
			if (r.cWait is WaitForSeconds)
			{
				return iFrame_ > r.iFrame && Time.time >= r.fUntil - 1e-5f;
			}
			return iFrame_ > r.iFrame;
		}

		internal static void StopRoutines(MonoBehaviour cOwner, string sName)
		{
			foreach (Routine r in cRoutines_)
			{
				if (r.cOwner == cOwner && r.sName == sName)
				{
					r.cHandle.bDone_ = true;
				}
			}
		}

		static void StopAll(MonoBehaviour cOwner)
		{
			foreach (Routine r in cRoutines_)
			{
				if (ReferenceEquals(r.cOwner, cOwner))
				{
					r.cHandle.bDone_ = true;
				}
			}
			cInvokes_.RemoveAll(p => ReferenceEquals(p.cOwner, cOwner));
		}

		internal static void InvokeLater(MonoBehaviour cOwner, string sMethod, float fDelay)
		{
			Pending p = new Pending();
			p.cOwner = cOwner;
			p.sMethod = sMethod;
			p.fDue = Time.time + fDelay;
			p.iFrame = iFrame_;
			cInvokes_.Add(p);
		}

		//==================Levels================
		// Destroys every object not kept by DontDestroyOnLoad; no scene file fills the new level.
		internal static void LoadLevel(string sName)
		{
			foreach (GameObject cRoot in cRoots_.ToArray())
			{
				if (!cRoot.bKeep_)
				{
					DestroyNow(cRoot);
				}
			}
			Application.loadedLevelName = sName;
		}

		internal static void LoadLevelNextFrame(string sName, AsyncOperation cOperation)
		{
			sNextLevel_ = sName;
			cNextLevelOperation_ = cOperation;
		}

		//==================Frames================
		internal static bool Step(float fSeconds)
		{
			if (bQuit_)
			{
				return false;
			}
			iFrame_++;
			Time.unscaledDeltaTime = fSeconds;
			Time.deltaTime = fSeconds * Time.timeScale;
			Time.time += Time.deltaTime;

			if (sNextLevel_ != null)
			{
				LoadLevel(sNextLevel_);
				cNextLevelOperation_.isDone = true;
				sNextLevel_ = null;
			}

			foreach (MonoBehaviour cBehaviour in ActiveBehaviours())
			{
				if (cBehaviour.bAwake_ && cBehaviour.enabled && !cBehaviour.bStarted_ && cBehaviour.gameObject.activeInHierarchy)
				{
					cBehaviour.bStarted_ = true;
					Send(cBehaviour, "Start", null);
				}
			}
			foreach (MonoBehaviour cBehaviour in ActiveBehaviours())
			{
				if (cBehaviour.bStarted_ && cBehaviour.enabled && cBehaviour.gameObject.activeInHierarchy)
				{
					Send(cBehaviour, "Update", null);
				}
			}

			foreach (Routine r in cRoutines_.ToArray())
			{
				if (!r.cHandle.bDone_ && IsReady(r))
				{
					Advance(r);
				}
			}
			cRoutines_.RemoveAll(r => r.cHandle.bDone_);

			foreach (Pending p in cInvokes_.ToArray())
			{
				if (cInvokes_.Contains(p) && iFrame_ > p.iFrame && Time.time >= p.fDue - 1e-5f)
				{
					cInvokes_.Remove(p);
					Call(p.cOwner, p.sMethod, null);
				}
			}

			foreach (KeyValuePair<Object, float> pair in cDestroys_.ToArray())
			{
				if (Time.time >= pair.Value - 1e-5f)
				{
					cDestroys_.Remove(pair);
					DestroyNow(pair.Key);
				}
			}
			return !bQuit_;
		}

		internal static void Pause(bool bPaused)
		{
			foreach (MonoBehaviour cBehaviour in ActiveBehaviours())
			{
				Send(cBehaviour, "OnApplicationPause", new object[] { bPaused });
			}
		}

		internal static void Reset()
		{
			bResetting_ = true;
			// Objects made while others go (a singleton found missing) go as well.
			while (cRoots_.Count > 0)
			{
				foreach (GameObject cRoot in cRoots_.ToArray())
				{
					DestroyNow(cRoot);
				}
			}
			bResetting_ = false;
			cRoutines_.Clear();
			cInvokes_.Clear();
			cDestroys_.Clear();
			sNextLevel_ = null;
			bQuit_ = false;
			iFrame_ = 0;
		}
	}
}
