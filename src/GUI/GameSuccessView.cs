/*
 * Shows an end-of-game summary. On each open it reads the GameplayDirector from Frontend and fills
 * in the difficulty label, a row of trophies scored by attempt count, a discovered/total secrets
 * counter and the play time. IsFinished is false while the view is open and true after it closes,
 * so a caller can poll it. The single button only closes the view.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using Game.Gameplay;

namespace Game.GUI
{
	public class GameSuccessView : View 
	{
		#region Variables

		private Button		m_Button;
		private SimpleToggleItem[]   m_Trophies;
		private Text		m_TextCounter;
		private Text 		m_PlayTime;
		private Text		m_TextDifficulty;

		#endregion

		#region Public

		public bool IsFinished { get; private set; }

		#endregion
		
		#region Protected

		protected override void OnInitialize ()
		{
			base.OnInitialize ();

			// 奖章
			RectTransform trophies = this.GetComponentInChildren<RectTransform>( "Trophies" );
			// Trophy toggles are taken in hierarchy order under "Trophies", and SetTrophies
			// indexes the first three.
			m_Trophies = trophies.GetComponentsInChildren<SimpleToggleItem>();
			
			m_TextCounter 	  = this.GetComponentInChildren<Text>( "TextCounter" );
			m_Button 		  = this.GetComponentInChildren<Button>( "Button" );
			m_PlayTime 		  = this.GetComponentInChildren<Text>( "TextPlayTime" );
			m_TextDifficulty  = this.GetComponentInChildren<Text>( "TextDifficulty" );

			m_Button.onClick.AddListener( new UnityAction(OnButtonClicked) );
		}

		protected override void OnDeinitialize ()
		{
			base.OnDeinitialize ();

			m_Button.onClick.RemoveAllListeners();
		}

		protected override void OnOpen ()
		{
			base.OnOpen ();

			GameplayDirector gameplayDirector = Frontend.GameplayDirector;

			m_TextDifficulty.text = Localization.LocalizationManager.GetText( gameplayDirector.Difficulty.LabelID );

			// 评星
			SetTrophies();

			m_TextCounter.text = "{0} / {1}".FormatWith( GetNumberOfDiscoveredSecrets(), gameplayDirector.Secrets.Count );

			// 游戏时间
			TimeSpan timeSpan = DateTime.MinValue.AddSeconds( Frontend.GameplayDirector.PlayTime ) - DateTime.MinValue;
			string playTime = string.Empty;
			// The hours part appears only when it is nonzero. Whole days are not shown, so 90000
			// seconds (25 hours) displays as 1 hour.
			if( timeSpan.Hours > 0 )
			{
				playTime += "{0} 小时 ".FormatWith( timeSpan.Hours );
			}
			playTime += "{0} 分 {1} 秒".FormatWith( timeSpan.Minutes, timeSpan.Seconds );
			m_PlayTime.text = playTime;

			IsFinished = false;
		}

		protected override void OnClose ()
		{
			base.OnClose ();

			IsFinished = true;
		}

		#endregion

		#region Private

		private void OnButtonClicked()
		{
			Close();
		}

		private void SetTrophies()
		{
			// The first trophy is always lit. Attempt 1 lights all three, attempt 2 lights two,
			// and attempt 3 or more lights one.
			int attempt = Frontend.GameplayDirector.Attempt;
			m_Trophies[0].IsOn = true;
			m_Trophies[1].IsOn = attempt <= 2;
			m_Trophies[2].IsOn = attempt <= 1;
		}

		private int GetNumberOfDiscoveredSecrets()
		{
			int amount = 0;
			foreach( ISecret secret in Frontend.GameplayDirector.Secrets )
			{
				if( secret.IsDiscovered == false )
					continue;

				amount++;
			}
			
			return amount;
		}

		#endregion
	}
}
