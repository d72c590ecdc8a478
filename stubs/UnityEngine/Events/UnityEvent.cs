// Stand-in for Unity's UnityEngine.Events.UnityEvent and UnityEvent<T0> (the engine is absent here): keeps the runtime listeners and calls them on Invoke.
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		private readonly List<UnityAction> m_Listeners = new List<UnityAction>();

		public void AddListener(UnityAction call)
		{
			m_Listeners.Add(call);
		}

		public void RemoveAllListeners()
		{
			m_Listeners.Clear();
		}

		public void Invoke()
		{
			// Like Unity: the listeners present when Invoke starts are called, in the order they were added.
			foreach (var listener in m_Listeners.ToArray())
			{
				listener();
			}
		}
	}

	public class UnityEvent<T0>
	{
		private readonly List<UnityAction<T0>> m_Listeners = new List<UnityAction<T0>>();

		public void AddListener(UnityAction<T0> call)
		{
			m_Listeners.Add(call);
		}

		public void Invoke(T0 arg0)
		{
			foreach (var listener in m_Listeners.ToArray())
			{
				listener(arg0);
			}
		}
	}
}
