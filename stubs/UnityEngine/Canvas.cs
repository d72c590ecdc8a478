// Stand-in for Unity's UnityEngine.Canvas (the engine is absent here): keeps its scale factor; nothing is drawn.
namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		private float m_ScaleFactor = 1.0f;

		public float scaleFactor
		{
			get { return m_ScaleFactor; }
			set { m_ScaleFactor = value; }
		}
	}
}
