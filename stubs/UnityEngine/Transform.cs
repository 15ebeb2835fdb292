// Stand-in for the Unity engine (UnityEngine.Transform): not Unity's code, only the members that
// the game's scripts and the host part call. World position is the parents' positions plus the
// local one; rotation and scale don't carry to children.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal List<Transform> cChildren_ = new List<Transform>();
		Transform tParent_;
		Vector3 vLocalEuler_;

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return tParent_; }
			set
			{
				// Keeps the world position, and the hierarchy's active state follows the new parent.
				Vector3 vWorld = position;
				bool bWasActive = gameObject.activeInHierarchy;
				if (tParent_ != null)
				{
					tParent_.cChildren_.Remove(this);
				}
				else
				{
					Scene.RemoveRoot(gameObject);
				}
				if (value != null)
				{
					value.AddChild(this);
				}
				else
				{
					tParent_ = null;
					Scene.AddRoot(gameObject);
				}
				position = vWorld;
				if (!bWasActive && gameObject.activeInHierarchy)
				{
					Scene.Activate(gameObject);
				}
				else if (bWasActive && !gameObject.activeInHierarchy)
				{
					Scene.Deactivate(gameObject);
				}
			}
		}

		internal void AddChild(Transform tChild)
		{
			tChild.tParent_ = this;
			cChildren_.Add(tChild);
		}

		internal void Detach()
		{
			if (tParent_ != null)
			{
				tParent_.cChildren_.Remove(this);
				tParent_ = null;
			}
			else
			{
				Scene.RemoveRoot(gameObject);
			}
		}

		public Transform root
		{
			get { return tParent_ == null ? this : tParent_.root; }
		}

		public Vector3 position
		{
			get { return tParent_ == null ? localPosition : tParent_.position + localPosition; }
			set { localPosition = tParent_ == null ? value : value - tParent_.position; }
		}

		// Each angle reads back in [0, 360), as in Unity.
		public Vector3 localEulerAngles
		{
			get { return vLocalEuler_; }
			set { vLocalEuler_ = new Vector3(Wrap(value.x), Wrap(value.y), Wrap(value.z)); }
		}

		static float Wrap(float fAngle)
		{
			fAngle %= 360f;
			return fAngle < 0f ? fAngle + 360f : fAngle;
		}

		public Quaternion rotation
		{
			get { return Quaternion.Euler(vLocalEuler_); }
			set { localEulerAngles = value.eulerAngles; }
		}

		public int childCount
		{
			get { return cChildren_.Count; }
		}

		public Transform GetChild(int index)
		{
			return cChildren_[index];
		}

		// A path such as "SYSFONT/TEXT" walks down by child names; null where nothing is found.
		public Transform Find(string name)
		{
			Transform tCurrent = this;
			foreach (string sPart in name.Split('/'))
			{
				Transform tNext = null;
				foreach (Transform tChild in tCurrent.cChildren_)
				{
					if (tChild.name == sPart)
					{
						tNext = tChild;
						break;
					}
				}
				if (tNext == null)
				{
					return null;
				}
				tCurrent = tNext;
			}
			return tCurrent;
		}

		public Transform FindChild(string name)
		{
			return Find(name);
		}

		public IEnumerator GetEnumerator()
		{
			return cChildren_.ToArray().GetEnumerator();
		}
	}
}
