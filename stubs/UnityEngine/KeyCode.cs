// Stand-in for Unity's UnityEngine.KeyCode (the engine is absent here): key codes with Unity's values (only the keys the code uses).
namespace UnityEngine
{
	public enum KeyCode
	{
		A = 97
	}
}
