/*
 * Lets the player pick a difficulty and then start the game. OnInitialize collects the
 * DifficultyItem children and the two buttons, and routes each item's Selected callback to
 * OnDifficultySelected, which stores the choice through UserSettings. OnOpen replays that callback
 * for whichever item is already marked selected, so the stored setting matches the toggle on
 * screen. LateUpdate moves UI focus back to the item for the stored difficulty whenever nothing
 * else has focus.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

using Game.Gameplay;

namespace Game.GUI
{
	public class DifficultySelectionView : View 
	{
		#region Variables

		/// <summary>
		/// Gathered from all children at initialization, in hierarchy order.
		/// </summary>
		private DifficultyItem[] m_DifficultyItems;
		private Button 			 m_ButtonStart;
		private Button 			 m_ButtonBack;

		private bool m_IsSelectionSet;

		#endregion

		#region Protected

		protected override void OnInitialize()
		{
			base.OnInitialize();

			m_DifficultyItems = GetComponentsInChildren<DifficultyItem>();
			m_ButtonStart  	  = this.GetComponentInChildren<Button>( "ButtonStart" );
			m_ButtonBack   	  = this.GetComponentInChildren<Button>( "ButtonBack"  );

			m_ButtonStart .onClick.AddListener( new UnityAction( OnStartButtonClicked ) );
			m_ButtonBack  .onClick.AddListener( new UnityAction( OnBackButtonClicked	 ) );

			foreach( DifficultyItem diffItem in m_DifficultyItems )
			{
				// Assigning with = replaces any earlier Selected handler on the item.
				diffItem.Selected = OnDifficultySelected;
			}
		}

		protected override void OnOpen ()
		{
			base.OnOpen ();

			// OnDifficultySelected function is executed: 
			// On Start if the preselected toggle have the interactable mode = true
			// On Enable if the preselected toggle have the interactable mode = false
			foreach( DifficultyItem diffItem in m_DifficultyItems )
			{
				if( diffItem.IsSelected )
				{
					diffItem.Select();
					// Calling the handler directly covers the case above where the toggle's own
					// callback has not fired, so UserSettings still receives the preselected
					// difficulty.
					OnDifficultySelected( diffItem );
				}
			}
		}

		protected override void OnDeinitialize()
		{
			base.OnDeinitialize();
			
			if( m_ButtonStart != null )
			{
				m_ButtonStart.onClick.RemoveAllListeners();
			}
			
			if( m_ButtonBack != null )
			{
				m_ButtonBack.onClick.RemoveAllListeners();
			}
		}

		private void LateUpdate() {
			Debug.Log("====> DifficultySelectionView.LateUpdate");
			// Returns early whenever something already has focus, so focus is restored only after
			// it has been lost, not taken from another control.
			if( EventSystem.current.currentSelectedGameObject != null )
				return;
			
			EDifficulty current = UserSettings.GetDifficulty();
			// Array.Find returns null when no item carries the stored difficulty, and the next
			// check then does nothing.
			DifficultyItem item = System.Array.Find( m_DifficultyItems, obj => obj.Difficulty == current );
			if( item == null )
				return;
			
			item.Select();
		}

		#endregion

		#region Private

		private void OnDifficultySelected( DifficultyItem item )
		{
			Debug.Log("====> DifficultySelectionView.OnDifficultySelected");

			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			unityPlayer.GetStatic<AndroidJavaObject>("currentActivity").Call<string>("showChap",new object[] {0});

			// The difficulty is stored only here, and the start button passes nothing to
			// StartGame.
			UserSettings.SetDifficulty( item.Difficulty );
		}

		private void OnStartButtonClicked()
		{
			Debug.Log("====> DifficultySelectionView.OnStartButtonClicked");

			AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
			unityPlayer.GetStatic<AndroidJavaObject>("currentActivity").Call<string>("showChap",new object[] {0});

			StartScene startScene = Frontend.Scene as StartScene;
			startScene.StartGame();

			// Close runs after StartGame returns, so the view stays open while the game starts.
			Close();
		}

		private void OnBackButtonClicked()
		{
			// Unlike the start button, this handler does not call Close and only asks Frontend to
			// show StartView.
			Frontend.Show<StartView>();
		}

		#endregion
	}
}
