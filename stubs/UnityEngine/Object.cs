// Stand-in for the Unity engine (UnityEngine.Object): not Unity's code, only the members that the
// game's scripts and the host part call, with Unity's behaviour.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool bDestroyed_;
		string sName_ = string.Empty;

		public virtual string name
		{
			get { return sName_; }
			set { sName_ = value; }
		}

		// A destroyed object equals null, as in Unity.
		static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.bDestroyed_;
		}

		public static bool operator ==(Object a, Object b)
		{
			if (IsNull(a) || IsNull(b))
			{
				return IsNull(a) && IsNull(b);
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object o)
		{
			return (o == null && IsNull(this)) || ReferenceEquals(this, o);
		}

		public override int GetHashCode()
		{
			return base.GetHashCode();
		}

		public override string ToString()
		{
			return name;
		}

		public static Object Instantiate(Object original)
		{
			GameObject cSource = original is Component ? ((Component)original).gameObject : (GameObject)original;
			Dictionary<Object, Object> cMap = new Dictionary<Object, Object>();
			GameObject cCopy = CloneTree(cSource, null, cMap);
			cCopy.name = cSource.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in cMap)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields((Component)pair.Key, (Component)pair.Value, cMap);
				}
			}
			cCopy.transform.localPosition = cSource.transform.position;
			Scene.AddRoot(cCopy);
			if (cCopy.activeSelf)
			{
				Scene.Activate(cCopy);
			}
			return cMap[original];
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object cCopy = Instantiate(original);
			Transform tCopy = cCopy is Component ? ((Component)cCopy).transform : ((GameObject)cCopy).transform;
			tCopy.position = position;
			tCopy.rotation = rotation;
			return cCopy;
		}

		static GameObject CloneTree(GameObject cSource, Transform tParent, Dictionary<Object, Object> cMap)
		{
			GameObject cCopy = new GameObject(cSource.name, false);
			cCopy.bActive_ = cSource.bActive_;
			cMap[cSource] = cCopy;
			cMap[cSource.transform] = cCopy.transform;
			cCopy.transform.localPosition = cSource.transform.localPosition;
			cCopy.transform.localScale = cSource.transform.localScale;
			cCopy.transform.localEulerAngles = cSource.transform.localEulerAngles;
			if (tParent != null)
			{
				tParent.AddChild(cCopy.transform);
			}
			foreach (Component cComponent in cSource.cComponents_)
			{
				if (!(cComponent is Transform))
				{
					cMap[cComponent] = cCopy.Attach(cComponent.GetType());
				}
			}
			foreach (Transform tChild in cSource.transform.cChildren_)
			{
				CloneTree(tChild.gameObject, cCopy.transform, cMap);
			}
			return cCopy;
		}

		// Copies what Unity serializes: public and [SerializeField] fields, with references into
		// the copied tree pointed at the copy. Events are not serialized.
		static void CopyFields(Component cSource, Component cCopy, Dictionary<Object, Object> cMap)
		{
			// A List or an instance of a plain serializable class is handed over as the same
			// reference, so source and clone share it, where Unity's clone gets its own copy; a
			// public field marked NonSerialized is copied here, which Unity skips.
			for (Type t = cSource.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) || typeof(Delegate).IsAssignableFrom(f.FieldType))
					{
						continue;
					}
					object value = f.GetValue(cSource);
					if (value is Object && cMap.ContainsKey((Object)value))
					{
						value = cMap[(Object)value];
					}
					else if (value is Array)
					{
						Array aCopy = (Array)((Array)value).Clone();
						for (int i = 0; i < aCopy.Length; i++)
						{
							Object o = aCopy.GetValue(i) as Object;
							if (!ReferenceEquals(o, null) && cMap.ContainsKey(o))
							{
								aCopy.SetValue(cMap[o], i);
							}
						}
						value = aCopy;
					}
					f.SetValue(cCopy, value);
				}
			}
		}

		public static void Destroy(Object obj)
		{
			Scene.DestroyLater(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			Scene.DestroyLater(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			Scene.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			// Called on a child, this keeps that child's whole root tree; Unity works only on root
			// objects and warns for a child.
			GameObject cObject = target is Component ? ((Component)target).gameObject : (GameObject)target;
			cObject.transform.root.gameObject.bKeep_ = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject cObject in Scene.AllObjects())
			{
				if (!cObject.activeInHierarchy)
				{
					continue;
				}
				foreach (Component cComponent in cObject.cComponents_)
				{
					if (type.IsInstanceOfType(cComponent))
					{
						return cComponent;
					}
				}
			}
			return null;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute
	{
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public Type m_Type0;

		/// <summary>
		/// Only the one-type constructor here; Unity's RequireComponent also takes two or three
		/// types, in fields that Attach would not read.
		/// </summary>
		public RequireComponent(Type requiredComponent)
		{
			m_Type0 = requiredComponent;
		}
	}
}
