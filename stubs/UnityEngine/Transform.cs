// Stand-in for Unity's engine Transform: parent, ordered children, local position/rotation/scale and
// the conversions through the whole parent chain.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity's Transform, this stub does not implement IEnumerable, so foreach over a
	/// transform's children does not compile; use childCount and GetChild.
	/// </summary>
	public class Transform : Component
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 localPos = Vector3.zero;
		Quaternion localRot = Quaternion.identity;
		Vector3 localScl = Vector3.one;

		public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
		public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
		public Vector3 localScale { get { return localScl; } set { localScl = value; } }

		internal void CopyLocal(Transform other)
		{
			localPos = other.localPos;
			localRot = other.localRot;
			localScl = other.localScl;
		}

		/// <summary>
		/// World rotation is read-only in this stub, unlike Unity, where it can be set; set
		/// eulerAngles or localRotation instead.
		/// </summary>
		public Quaternion rotation
		{
			get { return parentT == null ? localRot : parentT.rotation * localRot; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set
			{
				Quaternion world = Quaternion.Euler(value);
				localRot = parentT == null ? world : Quaternion.Inverse(parentT.rotation) * world;
			}
		}

		/// <summary>
		/// Private here, while Unity exposes lossyScale publicly.
		/// </summary>
		Vector3 lossyScale
		{
			get { return parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl); }
		}

		// World position.
		public Vector3 position
		{
			get { return parentT == null ? localPos : parentT.TransformPoint(localPos); }
			set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}

		// Setting keeps the world position, rotation and scale, as in Unity.
		public Transform parent
		{
			get { return parentT; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (newParent == parentT) return;
			GameObject go = gameObject;
			bool wasActive = go.activeInHierarchy;
			Vector3 worldPos = position;
			Quaternion worldRot = rotation;
			Vector3 worldScale = lossyScale;

			if (parentT != null) parentT.children.Remove(this);
			else EngineLoop.RemoveRoot(go);
			parentT = newParent;
			if (newParent != null) newParent.children.Add(this);
			else EngineLoop.AddRoot(go);

			if (worldPositionStays)
			{
				position = worldPos;
				localRot = newParent == null ? worldRot : Quaternion.Inverse(newParent.rotation) * worldRot;
				Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
				localScl = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
			}

			bool nowActive = go.activeInHierarchy;
			if (!wasActive && nowActive) EngineLoop.Activated(go);
			else if (wasActive && !nowActive) EngineLoop.Deactivated(go);
		}

		static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index) { return children[index]; }

		// A direct child by name ("a/b" goes down a path).
		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.children)
				{
					if (child.name == part) { next = child; break; }
				}
				if (next == null) return null;
				current = next;
			}
			return current;
		}

		public Transform FindChild(string name) { return Find(name); }

		public Vector3 TransformPoint(Vector3 point)
		{
			Vector3 p = localPos + localRot * Vector3.Scale(localScl, point);
			return parentT == null ? p : parentT.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 p = parentT == null ? point : parentT.InverseTransformPoint(point);
			p = Quaternion.Inverse(localRot) * (p - localPos);
			return new Vector3(Div(p.x, localScl.x), Div(p.y, localScl.y), Div(p.z, localScl.z));
		}
	}
}
