// Stand-in for Unity's UnityEngine.UI.Selectable (the engine is absent here): keeps interactable; Select() makes it the EventSystem's selected object.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : MonoBehaviour
	{
		[SerializeField] private bool m_Interactable = true;

		public bool interactable
		{
			get { return m_Interactable; }
			set { m_Interactable = value; }
		}

		public virtual void Select()
		{
			// Unity also skips while already selecting.
			if (EventSystem.current == null)
			{
				return;
			}

			EventSystem.current.SetSelectedGameObject(gameObject);
		}

		// Unity only switches the selection highlight here; nothing is drawn.
		public virtual void OnSelect(BaseEventData eventData)
		{
		}
	}
}
