// Stand-in for Unity's UnityEngine.Transform (the engine is absent here): keeps the hierarchy and the
// local pose; world position/rotation/scale are computed through the parent chain.
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// Keeps each transform's local pose and its parent and child links, works out world pose by
	/// walking up the parent chain, and on reparenting moves the object between its scene's roots
	/// and the new parent's children before refreshing its lifecycle state.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Vector3 m_LocalPosition = Vector3.zero;
		internal Quaternion m_LocalRotation = Quaternion.identity;
		internal Vector3 m_LocalScale = Vector3.one;
		internal Transform m_Parent;
		internal readonly List<Transform> m_Children = new List<Transform>();

		internal Transform()
		{
		}

		#region Local pose

		public Vector3 localPosition
		{
			get { return m_LocalPosition; }
			set { m_LocalPosition = value; }
		}

		public Quaternion localRotation
		{
			get { return m_LocalRotation; }
			set { m_LocalRotation = Quaternion.Normalize(value); }
		}

		public Vector3 localScale
		{
			get { return m_LocalScale; }
			set { m_LocalScale = value; }
		}

		#endregion

		#region World pose

		public Vector3 position
		{
			get { return ReferenceEquals(m_Parent, null) ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
			set { m_LocalPosition = ReferenceEquals(m_Parent, null) ? value : m_Parent.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals(m_Parent, null) ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
			set
			{
				Quaternion local = ReferenceEquals(m_Parent, null) ? value : Quaternion.Inverse(m_Parent.rotation) * value;
				m_LocalRotation = Quaternion.Normalize(local);
			}
		}

		// Product of the scales up the chain (exact without rotated non-uniform scales, as Unity's lossyScale approximates too).
		public Vector3 lossyScale
		{
			get { return ReferenceEquals(m_Parent, null) ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 TransformPoint(Vector3 position)
		{
			Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, position);
			return ReferenceEquals(m_Parent, null) ? p : m_Parent.TransformPoint(p);
		}

		public Vector3 InverseTransformPoint(Vector3 position)
		{
			Vector3 p = ReferenceEquals(m_Parent, null) ? position : m_Parent.InverseTransformPoint(position);
			return DivideScale(Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition), m_LocalScale);
		}

		private static Vector3 DivideScale(Vector3 v, Vector3 scale)
		{
			return new Vector3(
				scale.x == 0f ? 0f : v.x / scale.x,
				scale.y == 0f ? 0f : v.y / scale.y,
				scale.z == 0f ? 0f : v.z / scale.z);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 direction = worldPosition - position;
			if (direction.sqrMagnitude > 1e-12f)
			{
				rotation = Quaternion.LookRotation(direction, worldUp);
			}
		}

		#endregion

		#region Hierarchy

		public Transform parent
		{
			get { return m_Parent; }
			set { SetParent(value, true); }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (!ReferenceEquals(t.m_Parent, null))
				{
					t = t.m_Parent;
				}
				return t;
			}
		}

		public void SetParent(Transform parent)
		{
			SetParent(parent, true);
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			if (ReferenceEquals(parent, m_Parent))
			{
				return;
			}
			for (Transform t = parent; !ReferenceEquals(t, null); t = t.m_Parent)
			{
				if (ReferenceEquals(t, this))
				{
					Debug.LogError("Cannot make " + name + " a child of itself or of its own child.");
					return;
				}
			}

			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;

			SceneData oldScene = SceneManager.SceneOf(m_GameObject);
			if (ReferenceEquals(m_Parent, null))
			{
				SceneManager.RemoveRoot(m_GameObject);
			}
			else
			{
				m_Parent.m_Children.Remove(this);
			}

			m_Parent = parent;
			if (ReferenceEquals(parent, null))
			{
				SceneManager.AddRoot(m_GameObject, oldScene);
			}
			else
			{
				parent.m_Children.Add(this);
			}

			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				m_LocalScale = ReferenceEquals(parent, null) ? worldScale : DivideScale(worldScale, parent.lossyScale);
			}

			Lifecycle.RefreshHierarchy(m_GameObject);
		}

		public void SetAsLastSibling()
		{
			// For a root transform this stub does nothing, whereas Unity moves the root to the end
			// of its scene's root order.
			List<Transform> siblings = ReferenceEquals(m_Parent, null) ? null : m_Parent.m_Children;
			if (siblings != null && siblings.Remove(this))
			{
				siblings.Add(this);
			}
		}

		// Finds a child by name, or by a path of names "A/B" below this transform.
		public Transform Find(string n)
		{
			// A null name gives null in this stub, unlike Unity, which throws
			// ArgumentNullException.
			if (n == null)
			{
				return null;
			}
			Transform current = this;
			foreach (string part in n.Split('/'))
			{
				if (part.Length == 0)
				{
					continue;
				}
				Transform next = null;
				foreach (Transform child in current.m_Children)
				{
					if (child.m_GameObject.m_Name == part)
					{
						next = child;
						break;
					}
				}
				if (ReferenceEquals(next, null))
				{
					return null;
				}
				current = next;
			}
			return current;
		}

		[System.Obsolete("FindChild has been deprecated. Use Find instead (UnityUpgradable) -> Find([mscorlib] System.String)", false)]
		public Transform FindChild(string n)
		{
			return Find(n);
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(m_Children).GetEnumerator();
		}

		// Moves this transform's state (pose, parent, children) into a replacement (used when a RectTransform replaces the Transform).
		internal void ReplaceWith(Transform replacement)
		{
			GameObject go = m_GameObject;
			replacement.m_LocalPosition = m_LocalPosition;
			replacement.m_LocalRotation = m_LocalRotation;
			replacement.m_LocalScale = m_LocalScale;
			replacement.m_Parent = m_Parent;
			if (!ReferenceEquals(m_Parent, null))
			{
				int index = m_Parent.m_Children.IndexOf(this);
				m_Parent.m_Children[index] = replacement;
			}
			foreach (Transform child in m_Children)
			{
				child.m_Parent = replacement;
				replacement.m_Children.Add(child);
			}
			m_Children.Clear();
			m_Parent = null;
			int componentIndex = go.m_Components.IndexOf(this);
			go.m_Components[componentIndex] = replacement;
			replacement.m_GameObject = go;
			go.m_Transform = replacement;
			m_Destroyed = true;
		}

		#endregion
	}
}
