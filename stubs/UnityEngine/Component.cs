// Stand-in for the Unity engine (Component, Behaviour, MonoBehaviour): not Unity's code, only the
// members that the game's scripts and the host part call, with Unity's behaviour.
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject cGameObject_;

		public GameObject gameObject
		{
			get { return cGameObject_; }
		}

		public Transform transform
		{
			get { return cGameObject_.transform; }
		}

		public override string name
		{
			get { return cGameObject_.name; }
			set { cGameObject_.name = value; }
		}

		public T GetComponent<T>() where T : class
		{
			return cGameObject_.GetComponent<T>();
		}

		public AudioSource audio
		{
			get { return GetComponent<AudioSource>(); }
		}

		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}
	}

	public class Behaviour : Component
	{
		internal bool bEnabled_ = true;

		public bool enabled
		{
			get { return bEnabled_; }
			set
			{
				if (value == bEnabled_)
				{
					return;
				}
				bEnabled_ = value;
				if (this is MonoBehaviour && gameObject.activeInHierarchy && ((MonoBehaviour)this).bAwake_)
				{
					Scene.Send((MonoBehaviour)this, value ? "OnEnable" : "OnDisable", null);
				}
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool bAwake_;
		internal bool bStarted_;

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Scene.StartRoutine(this, routine, null);
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Scene.Call(this, methodName, new object[] { value }) as IEnumerator;
			return routine == null ? null : Scene.StartRoutine(this, routine, methodName);
		}

		public void StopCoroutine(string methodName)
		{
			Scene.StopRoutines(this, methodName);
		}

		public void Invoke(string methodName, float time)
		{
			Scene.InvokeLater(this, methodName, time);
		}

		public static void print(object message)
		{
			Debug.Log(message);
		}
	}
}
