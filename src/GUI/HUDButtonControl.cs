/*
 * HUD control wrapping the first child Button. A click runs the OnButtonClicked hook for
 * subclasses first, then raises ButtonClicked for outside subscribers. Deinitialization removes
 * all click listeners and subscribers.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Game.GUI
{
	public class HUDButtonControl : HUDControl
	{
		protected Button m_Button;

		protected Image m_ButtonImage;

		#region Callbacks

		/// <summary>
		/// Private backing event. The public ButtonClicked only forwards add and remove, so only
		/// this class can raise it.
		/// </summary>
		private event Action<HUDButtonControl> m_ButtonClicked;
		
		public event Action<HUDButtonControl> ButtonClicked
		{
			add { m_ButtonClicked += value; }
			remove { m_ButtonClicked -= value; }
		}

		#endregion

		#region Virtual

		protected virtual void OnButtonClicked () { }

		#endregion

		#region Internal

		protected override void OnInitialize ()
		{
			base.OnInitialize ();

			m_Button = GetComponentInChildren<Button> (true);
			m_ButtonImage = m_Button.GetComponentInChildren<Image>(true);
			m_Button.onClick.AddListener (OnButtonClicked_Internal);
		}

		protected override void OnDeinitialize ()
		{
			base.OnDeinitialize ();

			// Covers deinitialization before OnInitialize has found a button, for example when
			// OnDestroy runs first.
			if (m_Button != null)
			{
				m_Button.onClick.RemoveAllListeners ();
				m_ButtonClicked = null;
			}
		}

		private void OnButtonClicked_Internal ()
		{
			OnButtonClicked ();

			if (m_ButtonClicked == null)
			{
				return;
			}

			m_ButtonClicked (this);
		}

		#endregion
	}
}
