/*
 * Trap escape button: TrapTriggered shows it for a trap, holding it counts the remaining disarm
 * time down and releasing counts it back up, with the progress image showing how far along it is;
 * reaching zero despawns the trap and hides the button.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Game.Gameplay;
using Game.Settings;

namespace Game.GUI
{
	public class HUDTrapEscapeControl : GUIBehaviour, IPointerDownHandler, IPointerUpHandler
	{
		private Trap m_Trap;
		private Image m_Progress;
		private bool m_IsPressed;
		/// <summary>
		/// float.MinValue means no disarm in progress; OnUpdate skips negative values and the first
		/// press starts one.
		/// </summary>
		private float m_RemainingDisarmTime = float.MinValue;

		public void TrapTriggered(Trap trap)
		{
			Show();
			m_Trap = trap;
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();
			m_Progress = this.GetComponentInChildren<Image>("Progress", true);
		}

		protected override void OnShow()
		{
			base.OnShow();
			m_Progress.fillAmount = 0;
		}

		protected override void OnHide()
		{
			base.OnHide();
			m_RemainingDisarmTime = float.MinValue;
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();

			if (m_Trap == null || !m_Trap.IsActive)
			{
				Hide();
				return;
			}

			if (m_RemainingDisarmTime < 0.0f)
				return;

			var direction = m_IsPressed ? -1.0f : 1.0f;
			m_RemainingDisarmTime = Mathf.Clamp(m_RemainingDisarmTime + Time.deltaTime*direction, 0.0f, m_Trap.DisarmDuration);
			// With a duration of 2 and 0.5 remaining, the fill is 0.75.
			m_Progress.fillAmount = 1 - m_RemainingDisarmTime/m_Trap.DisarmDuration;

			// Clamp yields exactly 0 at the lower bound, so the equality test is reliable.
			if (m_RemainingDisarmTime == 0.0f)
			{
				m_Trap.Despawn();
				Hide();
			}
		}

		void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
		{
			m_IsPressed = true;
			if (m_RemainingDisarmTime > 0.0f)
				return;
			m_RemainingDisarmTime = m_Trap.DisarmDuration;
		}

		void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
		{
			m_IsPressed = false;
		}
	}
}
