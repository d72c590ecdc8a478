// Stand-in for Unity's UnityEngine.AI OffMeshLink and OffMeshLinkData (the engine is absent here): a link the code can enable or disable; agents walk straight lines and never stand on one.
namespace UnityEngine.AI
{
	public class OffMeshLink : Behaviour
	{
	}

	public struct OffMeshLinkData
	{
		/// <summary>
		/// endPos is always zero here; Unity gives the link's end point.
		/// </summary>
		public Vector3 endPos { get; }
	}
}
