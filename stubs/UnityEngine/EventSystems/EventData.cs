// Stand-in for Unity's UnityEngine.EventSystems.BaseEventData and PointerEventData (the engine is absent here): the event data handed to the UI handlers.
namespace UnityEngine.EventSystems
{
	public class BaseEventData
	{
		/// <summary>
		/// The event system argument is dropped here; Unity's BaseEventData keeps it.
		/// </summary>
		public BaseEventData(EventSystem eventSystem)
		{
		}
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem)
		{
		}
	}
}
