// Stand-in for Unity's UnityEngine.CanvasGroup (the engine is absent here): keeps the group alpha.
namespace UnityEngine
{
	public sealed class CanvasGroup : Behaviour
	{
		[SerializeField] private float m_Alpha = 1.0f;

		public float alpha
		{
			get { return m_Alpha; }
			set { m_Alpha = Mathf.Clamp(value, 0.0f, 1.0f); }
		}
	}
}
