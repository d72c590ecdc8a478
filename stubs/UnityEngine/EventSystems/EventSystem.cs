// Stand-in for Unity's UnityEngine.EventSystems.EventSystem (the engine is absent here): `current` is the most recently enabled EventSystem; keeps the selected GameObject.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public class EventSystem : MonoBehaviour
	{
		private static readonly List<EventSystem> s_EventSystems = new List<EventSystem>();

		private GameObject m_CurrentSelected;

		public static EventSystem current
		{
			get { return s_EventSystems.Count > 0 ? s_EventSystems[s_EventSystems.Count - 1] : null; }
		}

		public GameObject currentSelectedGameObject
		{
			get { return m_CurrentSelected; }
		}

		// Selectable.Select() selects through this.
		internal void SetSelectedGameObject(GameObject selected)
		{
			m_CurrentSelected = selected;
		}

		private void OnEnable()
		{
			s_EventSystems.Remove(this);
			s_EventSystems.Add(this);
		}

		private void OnDisable()
		{
			s_EventSystems.Remove(this);
		}
	}
}
