// Stand-in for Unity's UnityEngine.RectTransform (the engine is absent here): a Transform with the 2D layout values UI code reads.
namespace UnityEngine
{
	/// <summary>
	/// Keeps only pivot and sizeDelta; Unity's RectTransform also has anchors and anchoredPosition.
	/// </summary>
	public sealed class RectTransform : Transform
	{
		public Vector2 pivot = new Vector2(0.5f, 0.5f);
		public Vector2 sizeDelta = new Vector2(100f, 100f);

		private RectTransform()
		{
		}
	}
}
