// Stand-in for Unity's UnityEngine.Events.UnityAction delegates (the engine is absent here): the callback types of UnityEvent and of the IAP plugin.
namespace UnityEngine.Events
{
	public delegate void UnityAction();

	public delegate void UnityAction<T0>(T0 arg0);

	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);
}
