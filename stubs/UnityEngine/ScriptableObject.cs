// Stand-in for Unity's UnityEngine.ScriptableObject (the engine is absent here): the base of data assets that Resources.Load fills from JSON.
namespace UnityEngine
{
	/// <summary>
	/// No CreateInstance here, unlike Unity's ScriptableObject.
	/// </summary>
	public class ScriptableObject : Object
	{
	}
}
