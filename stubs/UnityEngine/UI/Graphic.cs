// Stand-in for Unity's UnityEngine.UI.Graphic (the engine is absent here): keeps color and raycastTarget; nothing is drawn.
namespace UnityEngine.UI
{
	public abstract class Graphic : MonoBehaviour
	{
		[SerializeField] private Color m_Color = Color.white;
		[SerializeField] private bool m_RaycastTarget = true;

		public virtual Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		public virtual bool raycastTarget
		{
			get { return m_RaycastTarget; }
			set { m_RaycastTarget = value; }
		}

		// Unity rebuilds the drawn mesh and layout on the next frame; with nothing drawn this has no effect.
		public virtual void SetAllDirty()
		{
		}

		// Unity tweens only the CanvasRenderer's tint here, never `color`; with nothing drawn these have no effect.
		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
		}

		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
		{
		}
	}
}
