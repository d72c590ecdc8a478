// Stand-in for Unity's UnityEngine.Component (the engine is absent here): a part attached to a GameObject;
// component lookups on its GameObject, tags, and the lifecycle bookkeeping the frame loop needs.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject m_GameObject;

		// lifecycle state kept by Lifecycle (the frame loop)
		internal bool m_Awoken;
		internal bool m_EnableCalled;
		internal bool m_Started;

		public GameObject gameObject
		{
			get { return m_GameObject; }
		}

		public Transform transform
		{
			get { return ReferenceEquals(m_GameObject, null) ? null : m_GameObject.transform; }
		}

		// Whether Update-type messages and OnEnable apply: Behaviour (and engine components with an enabled flag) override.
		internal virtual bool IsEnabledForMessages
		{
			get { return true; }
		}

		public bool CompareTag(string tag)
		{
			return m_GameObject.CompareTag(tag);
		}

		public T GetComponent<T>()
		{
			return m_GameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>()
		{
			return m_GameObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return m_GameObject.GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return m_GameObject.GetComponentInChildren<T>(includeInactive);
		}

		public T[] GetComponentsInChildren<T>()
		{
			return m_GameObject.GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			return m_GameObject.GetComponentsInChildren<T>(includeInactive);
		}

		public void GetComponentsInChildren<T>(bool includeInactive, List<T> result)
		{
			m_GameObject.GetComponentsInChildren<T>(includeInactive, result);
		}

		public T GetComponentInParent<T>()
		{
			return m_GameObject.GetComponentInParent<T>();
		}
	}
}
