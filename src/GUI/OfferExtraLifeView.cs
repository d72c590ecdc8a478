/*
 * Offers an extra life in exchange for playing an ad and exposes the answer through Result and
 * IsRunning, which OnOpen resets to false and true. Either button ends the offer by clearing
 * IsRunning and closing the view.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using UnityEngine.Advertisements;
using Game.Gameplay;
using Game.Marketing;

namespace Game.GUI
{
	public class OfferExtraLifeView : View 
	{
		#region Variables

		private Button m_ButtonPlayAd;
		private Button m_ButtonCancel;

		#endregion

		#region Public

		public bool Result { get; private set; }
		public bool IsRunning { get; private set; }
		
		#endregion

		#region Protected

		protected override void OnInitialize ()
		{
			base.OnInitialize ();

			m_ButtonPlayAd = this.GetComponentInChildren<Button>( "ButtonPlayAd" );
			m_ButtonCancel = this.GetComponentInChildren<Button>( "ButtonCancel" );

			m_ButtonPlayAd.onClick.AddListener( new UnityAction( OnButtonStartAdClicked ) );
			m_ButtonCancel.onClick.AddListener( new UnityAction( OnButtonExitAdClicked ) );
		}

		protected override void OnDeinitialize ()
		{
			base.OnDeinitialize ();
			
			if( m_ButtonCancel != null )
			{
				m_ButtonCancel.onClick.RemoveAllListeners();
			}

			if( m_ButtonPlayAd != null )
			{
				m_ButtonPlayAd.onClick.RemoveAllListeners();
			}
		}

		protected override void OnOpen ()
		{
			base.OnOpen ();

			IsRunning = true;
			Result = false;
		}

		#endregion

		#region Private

		private void OnButtonStartAdClicked()
		{
			Debug.Log("====> OfferExtraLifeView.OnButtonStartAdClicked");
			// The play button passes ShowResult.Finished straight to the completion handler, so
			// choosing it always sets Result to true.
			OnVideoRewardCompleted( ShowResult.Finished );
		}

		private void OnButtonExitAdClicked()
		{
			IsRunning = false;
			Result = false;
			
			Close();
		}

		private void OnVideoRewardCompleted( ShowResult result )
		{
			// Only Finished counts as success, and any other ShowResult value leaves Result false.
			Result = result == ShowResult.Finished;
			IsRunning = false;
			Close();
		}
		
		#endregion
	}
}
