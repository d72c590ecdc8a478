/*
 * Rating prompt with two choices: rate now, which calls RateUsManager.RateUs, or rate later, which
 * calls RateUsManager.Postpone. Either choice closes the dialog right after the manager call.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using Game.Marketing;

namespace Game.GUI
{
	public class RateUsView : View 
	{
		#region Variables

		private Button m_ButtonLater;
		private Button m_ButtonRateUs;

		#endregion

		#region Protected

		protected override void OnInitialize()
		{
			base.OnInitialize();

			m_ButtonLater = this.GetComponentInChildren<Button>( "ButtonLater" );
			m_ButtonRateUs = this.GetComponentInChildren<Button>( "ButtonRateUs" );

			m_ButtonRateUs.onClick.AddListener( new UnityAction( OnButtonRateUsClicked ) );
			m_ButtonLater.onClick.AddListener( new UnityAction( OnButtonLaterClicked ) );
		}

		protected override void OnDeinitialize ()
		{
			base.OnDeinitialize ();
			
			// The null checks stop deinitialization from throwing when a named button was not
			// found during initialization.
			if( m_ButtonLater != null )
			{
				m_ButtonLater.onClick.RemoveAllListeners();
			}
			
			if( m_ButtonRateUs != null )
			{
				m_ButtonRateUs.onClick.RemoveAllListeners();
			}
		}

		#endregion

		#region Private

		private void OnButtonRateUsClicked()
		{
			RateUs();
		}

		private void OnButtonLaterClicked()
		{
			Postpone();
		}

		private void Postpone()
		{
			RateUsManager.Postpone();

			Close();
		}

		private void RateUs()
		{
			RateUsManager.RateUs();

			Close();
		}

		#endregion
	}
}
