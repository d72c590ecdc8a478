/*
 * Main menu. OnInitialize looks up seven buttons by child name, wires each to a handler and hides
 * the store button. OnOpen refreshes the rate button, then hides it and all social buttons and
 * makes two native Android calls, the second inside a try so that a failure is only logged.
 * OnUpdate shows the RateUsView dialog when RateUsManager flags a check and reports that it is
 * time. The start button switches to difficulty selection.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using Game.Marketing;

namespace Game.GUI
{
	public class StartView : View 
	{
		#region Variables

		private Button m_ButtonStart;
		private Button m_ButtonStore;
		private Button m_ButtonRateUs;
		private Button m_ButtonInstagram;
		private Button m_ButtonTwitter;
		private Button m_ButtonFacebook;
		private Button m_ButtonYouTube;

		#endregion

		#region Protected

		protected override void OnInitialize()
		{
			base.OnInitialize();
                
			m_ButtonStart  	 = this.GetComponentInChildren<Button>( "ButtonStart"   );
			m_ButtonStore 	 = this.GetComponentInChildren<Button>( "ButtonStore"   );
			m_ButtonRateUs 	 = this.GetComponentInChildren<Button>( "ButtonRateUs"  );
			m_ButtonInstagram= this.GetComponentInChildren<Button>( "ButtonInstagram");
			m_ButtonTwitter  = this.GetComponentInChildren<Button>( "ButtonTwitter" );
			m_ButtonFacebook = this.GetComponentInChildren<Button>( "ButtonFacebook" );
			m_ButtonYouTube  = this.GetComponentInChildren<Button>( "ButtonYouTube"  );
                              
			m_ButtonStart	 .onClick.AddListener( new UnityAction( OnButtonStartClicked	 ) );
			m_ButtonStore 	 .onClick.AddListener( new UnityAction( OnButtonStoreClicked	 ) );
			m_ButtonRateUs  .onClick.AddListener( new UnityAction( OnButtonRateUsClicked   ) );
			m_ButtonInstagram.onClick.AddListener( new UnityAction( OnInstagramClicked 		) );
			m_ButtonTwitter .onClick.AddListener( new UnityAction( OnTwitterClicked 		) );
			m_ButtonFacebook.onClick.AddListener( new UnityAction( OnFacebookClicked 		) );
			m_ButtonYouTube .onClick.AddListener( new UnityAction( OnYouTubeClicked 		) );

			m_ButtonStore.gameObject.SetActive( false );
		}

		protected override void OnOpen ()
		{
			base.OnOpen();

			SetRateUsButtonVisibility();

			Debug.Log("====> StartView.OnOpen删除按钮");
			// This runs after SetRateUsButtonVisibility, so the rate button ends up hidden
			// whatever GetIsRated returns.
			m_ButtonRateUs.gameObject.SetActive(false);
			m_ButtonInstagram.gameObject.SetActive(false);
			m_ButtonTwitter.gameObject.SetActive(false);
			m_ButtonFacebook.gameObject.SetActive(false);
			m_ButtonYouTube.gameObject.SetActive(false);
			AndroidJavaClass clazz = new AndroidJavaClass("edu.Ka");
			clazz.CallStatic("showKds","banner",1);

			try{
				// Any exception from creating or calling the Java class is caught and logged, so
				// opening the menu continues.
				AndroidJavaClass addMoreGame = new AndroidJavaClass("com.ralvelio.addwatchvideo.AddMoreGame");
				addMoreGame.CallStatic("GetUserInfoAdd");
			}catch{
				Debug.Log("====> btnBackGetMoreGameAdd==catch");
			}
		}

		protected override void OnDeinitialize ()
		{
			// Listeners are removed before base.OnDeinitialize, the reverse of the order the other
			// views use.
			RemoveListeners( m_ButtonStart );
			RemoveListeners( m_ButtonStore );
			RemoveListeners( m_ButtonRateUs );
			RemoveListeners( m_ButtonInstagram );
			RemoveListeners( m_ButtonTwitter );
			RemoveListeners( m_ButtonFacebook );
			RemoveListeners( m_ButtonYouTube );

			base.OnDeinitialize();
		}

		protected override void OnUpdate ()
		{
			base.OnUpdate();

			// CheckRateUsState works as a one-shot request: it is cleared after one check even
			// when it is not yet time to rate.
			if( RateUsManager.CheckRateUsState == false )
				return;
			
			if( RateUsManager.GetIsRateUsTime() )
			{
				Frontend.ShowDialog<RateUsView>();
				// The rate button is hidden while the rating dialog is shown.
				m_ButtonRateUs.gameObject.SetActive( false );
			}
            RateUsManager.CheckRateUsState = false;
		}

		#endregion

		#region Private

		private void OnButtonStartClicked()
		{
			Frontend.Show<DifficultySelectionView>();
			// As in OnOpen, a throwing native call is only logged, and the view switch has already
			// happened before it.
			try{
					AndroidJavaClass addMoreGame = new AndroidJavaClass("com.ralvelio.addwatchvideo.AddMoreGame");
					addMoreGame.CallStatic("GetUserInfoRemove");
				}catch{
					Debug.Log("====> btnBackGetUserInfoAdd==catch");
				}
		}

		private void OnButtonStoreClicked()
		{
			Frontend.Show<InAppPuchasesView>();
		}

		private void OnButtonRateUsClicked()
		{
			RateUsManager.RateUs();
			// Visibility is re-evaluated right after rating, so the button disappears once
			// GetIsRated reports true.
			SetRateUsButtonVisibility();
		}

		private void OnInstagramClicked()
		{
			Application.OpenURL( "https://www.instagram.example/examplegame/" );
		}

		private void OnTwitterClicked()
		{
			Application.OpenURL( "https://twitter.example/ExampleGame" );
		}

		private void OnFacebookClicked()
		{
			Application.OpenURL( "https://www.facebook.example/examplegame/" );
		}
		
		private void OnYouTubeClicked()
		{
			Application.OpenURL( "https://www.youtube.example/channel/examplechannel" );
        }

		private void SetRateUsButtonVisibility()
		{
			m_ButtonRateUs.gameObject.SetActive( !RateUsManager.GetIsRated() );
		}
		
		private static void RemoveListeners( Button button )
		{
			// The null guard covers buttons that were not found by name during initialization.
			if( button == null )
				return;
			
			button.onClick.RemoveAllListeners();
		}

		#endregion
	}
}
