// Stand-in for the Unity engine (UnityEngine.GameObject): not Unity's code, only the members that
// the game's scripts and the host part call, with Unity's behaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> cComponents_ = new List<Component>();
		internal bool bActive_ = true;
		internal bool bKeep_;
		Transform cTransform_;

		public GameObject(string name) : this(name, true)
		{
			Scene.AddRoot(this);
		}

		internal GameObject(string name, bool bActive)
		{
			this.name = name;
			bActive_ = bActive;
			cTransform_ = (Transform)Attach(typeof(Transform));
		}

		public Transform transform
		{
			get { return cTransform_; }
		}

		public bool activeSelf
		{
			get { return bActive_; }
		}

		public bool activeInHierarchy
		{
			get
			{
				Transform tParent = cTransform_.parent;
				return bActive_ && !bDestroyed_ && (tParent == null || tParent.gameObject.activeInHierarchy);
			}
		}

		public void SetActive(bool value)
		{
			if (value == bActive_)
			{
				return;
			}
			bool bWasActive = activeInHierarchy;
			bActive_ = value;
			if (!bWasActive && activeInHierarchy)
			{
				Scene.Activate(this);
			}
			else if (bWasActive && !activeInHierarchy)
			{
				Scene.Deactivate(this);
			}
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component cComponent in cComponents_)
			{
				if (cComponent is T)
				{
					return cComponent as T;
				}
			}
			return null;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component cComponent in cComponents_)
			{
				if (type.IsInstanceOfType(cComponent))
				{
					return cComponent;
				}
			}
			return null;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component cComponent = Attach(type);
			if (activeInHierarchy)
			{
				Scene.Wake(cComponent);
			}
			return cComponent;
		}

		// Adds a component and those it requires, without running its messages.
		internal Component Attach(Type type)
		{
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				if (GetComponent(require.m_Type0) == null)
				{
					Attach(require.m_Type0);
				}
			}
			Component cComponent = (Component)Activator.CreateInstance(type, true);
			cComponent.cGameObject_ = this;
			cComponents_.Add(cComponent);
			return cComponent;
		}

		/// <summary>
		/// Matches the plain name only; Unity's Find treats a name containing '/' as a path through
		/// the hierarchy, which this stub does not.
		/// </summary>
		public static GameObject Find(string name)
		{
			foreach (GameObject cObject in Scene.AllObjects())
			{
				if (cObject.name == name && cObject.activeInHierarchy)
				{
					return cObject;
				}
			}
			return null;
		}

		public void SendMessage(string methodName, object value)
		{
			if (!activeInHierarchy)
			{
				return;
			}
			foreach (Component cComponent in cComponents_.ToArray())
			{
				if (cComponent is MonoBehaviour)
				{
					Scene.Send((MonoBehaviour)cComponent, methodName, new object[] { value });
				}
			}
		}
	}
}
