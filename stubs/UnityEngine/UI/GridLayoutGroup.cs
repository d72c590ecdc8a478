// Stand-in for Unity's UnityEngine.UI.GridLayoutGroup (the engine is absent here): only looked up as the parent of grid items; no layout is computed.
namespace UnityEngine.UI
{
	public class GridLayoutGroup : MonoBehaviour
	{
	}
}
