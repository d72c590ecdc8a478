/*
 * HUD base that adds an optional CanvasGroup, so a control can be made invisible while staying
 * active.
 */
using UnityEngine;

namespace Game.GUI
{
	public class HUDControl : GUIBehaviour
	{
		private CanvasGroup m_CanvasGroup;

		public void Hide (bool visibilityOnly)
		{
			// Without a CanvasGroup, a visibility-only hide falls back to deactivating the object.
			if (visibilityOnly == false || m_CanvasGroup == null)
			{
				Hide ();

				return;
			}

			// The object stays active and its Update keeps running; OnShow sets alpha back to 1.
			m_CanvasGroup.alpha = 0.0f;

			OnHide ();
		}

		protected override void OnInitialize ()
		{
			base.OnInitialize ();

			m_CanvasGroup = GetComponent <CanvasGroup> ();
		}

		protected override void OnShow ()
		{
			base.OnShow ();

			if (m_CanvasGroup == null)
			{
				return;
			}

			m_CanvasGroup.alpha = 1.0f;
		}
	}
}
