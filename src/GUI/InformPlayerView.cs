/*
 * Reusable message dialog with a title, a description and an optional waiting mode. Configure sets
 * all three through the properties: Title and Description pass text through FixLineBreaks, and
 * IsWaiting goes to SetIsWaiting. Waiting mode swaps the description for a loading image, disables
 * Close and shows Cancel. Both buttons simply close the dialog.
 */
using Game.Localization;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

namespace Game.GUI
{
	public class InformPlayerView : View 
	{
		#region Variables

		private Button m_ButtonClose;
		private Button m_ButtonCancel;
		private Text m_TextTitle;
		private Text m_TextDescription;
		private Image m_ImageLoading;

		private bool m_IsWaiting;

		#endregion

		#region Public

		public bool IsWaiting
		{
			get{ return m_IsWaiting; }
			set{ SetIsWaiting( value ); }
		}

		public string Title
		{
			get{ return m_TextTitle.text; }
			set{ m_TextTitle.text = value.FixLineBreaks(); }
		}

		public string Description
		{
			get{ return m_TextDescription.text; }
			set{ m_TextDescription.text = value.FixLineBreaks(); }
		}

		/// <summary>
		/// The defaults let callers show a plain message with no description and no spinner.
		/// </summary>
		public void Configure( string title, string description = "", bool isWaiting = false )
		{
			Title = title;
			Description = description;
			IsWaiting = isWaiting;
		}

		#endregion

		#region Protected

		protected override void OnInitialize ()
		{
			base.OnInitialize ();

			m_ButtonClose 	= this.GetComponentInChildren<Button>( "ButtonClose" );
			m_ButtonCancel 	= this.GetComponentInChildren<Button>( "ButtonCancel" );
			m_TextTitle 	= this.GetComponentInChildren<Text>( "TextTitle" );
			m_TextDescription = this.GetComponentInChildren<Text>( "TextDescription" );
			m_ImageLoading 	= this.GetComponentInChildren<Image>( "ImageLoading" );

			Title = string.Empty;
			Description = string.Empty;

			m_ButtonClose.onClick.AddListener( new UnityAction( OnButtonCloseClicked ) );
			m_ButtonCancel.onClick.AddListener( new UnityAction( OnButtonCancelClicked ) );

			// Starts in non-waiting mode, so a dialog opened without Configure has a clickable
			// Close button and no spinner.
			SetIsWaiting( false );
		}

		protected override void OnDeinitialize ()
		{
			base.OnDeinitialize ();

			GUIUtils.RemoveAllListeners( m_ButtonClose );
			GUIUtils.RemoveAllListeners( m_ButtonCancel );
		}

		#endregion

		#region Private

		private void OnButtonCloseClicked()
		{
			Close();
		}

		private void OnButtonCancelClicked()
		{
			Close();
		}

		private void SetIsWaiting( bool isWaiting )
		{
			m_IsWaiting = isWaiting;
			m_ImageLoading.gameObject.SetActive( isWaiting );
			// The two modes are exclusive: the description is visible only when not waiting,
			// Cancel only when waiting, and Close is clickable only when not waiting.
			m_TextDescription.gameObject.SetActive( !isWaiting );

			m_ButtonClose.interactable = !isWaiting;
			m_ButtonCancel.gameObject.SetActive( isWaiting );
		}

		#endregion
	}
}
