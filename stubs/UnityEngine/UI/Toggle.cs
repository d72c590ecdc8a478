// Stand-in for Unity's UnityEngine.UI.Toggle (the engine is absent here): keeps isOn, fires onValueChanged when it changes, and flips on a pointer click.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Toggle : Selectable, IPointerClickHandler
	{
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		public ToggleEvent onValueChanged = new ToggleEvent();

		[SerializeField] private bool m_IsOn;

		public bool isOn
		{
			get { return m_IsOn; }
			set
			{
				if (m_IsOn == value)
				{
					return;
				}

				m_IsOn = value;
				onValueChanged.Invoke(m_IsOn);
			}
		}

		public void OnPointerClick(PointerEventData eventData)
		{
			if (!isActiveAndEnabled || !interactable)
			{
				return;
			}

			isOn = !isOn;
		}
	}
}
