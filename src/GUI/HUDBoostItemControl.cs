/*
 * One HUD entry for a timed boost. Show(data) sets the icon from the attribute's settings and
 * shows the remaining time, which OnUpdate refreshes once per second. Hide plays a hide tween in a
 * coroutine and deactivates the object after the tween's duration. A later Show stops that
 * coroutine, so a boost added again during the tween stays visible.
 */
using System;
using System.Collections;
using Game.RPG;
using Game.Settings;
using UnityEngine;
using UnityEngine.UI;

namespace Game.GUI
{
	public class HUDBoostItemControl : HUDControl
	{
		[SerializeField] private TweenTransforms m_TweenShow;

		[SerializeField] private TweenTransforms m_TweenHide;

		private Image m_Image;

		private Text m_Text;

		private AttributeManager.ExpirableData m_Data;

		private float m_RefreshTime;

		private Coroutine m_HideCoroutine;
		
		public string AttributeID
		{
			get { return m_Data == null ? string.Empty : m_Data.Data.AttributeID; }
		}

		public void Show (AttributeManager.ExpirableData data)
		{
			m_Data = data;

			var settings = SettingsManager.GetSettings<AttributeSettings> (data.Data.AttributeID);
			m_Image.sprite = settings.Icon;
			m_Text.text = GetExpirationText ();

			Show ();

			// The first refresh comes one second after showing.
			m_RefreshTime = 1;
		}

		/// <summary>
		/// This hides GUIBehaviour.Hide rather than overriding it, so a call through a base type
		/// reference deactivates at once without the tween. Repeated calls are ignored while the
		/// coroutine is running.
		/// </summary>
		public new void Hide ()
		{
			if (m_HideCoroutine != null)
			{
				return;
			}

			m_HideCoroutine = StartCoroutine (Hide_Coroutine ());
		}

		protected override void OnInitialize ()
		{
			base.OnInitialize ();

			m_Image = GetComponentInChildren<Image> (true);
			m_Text = GetComponentInChildren<Text> (true);
			m_Text.text = string.Empty;

			SetActive (false);
		}

		protected override void OnUpdate ()
		{
			base.OnUpdate ();

			if (IsInitialized == false)
			{
				return;
			}

			m_RefreshTime -= Time.deltaTime;

			if (m_RefreshTime > 0)
			{
				return;
			}

			m_Text.text = GetExpirationText ();
			m_RefreshTime = 1;
		}

		protected override void OnShow ()
		{
			base.OnShow ();

			if (m_HideCoroutine != null)
			{
				StopCoroutine (m_HideCoroutine);
				m_HideCoroutine = null;
			}

			m_TweenShow.BeginInstantly ();
		}

		private string GetExpirationText ()
		{
			var time = TimeSpan.FromSeconds (m_Data.Expiration);
			// For example, 3725 seconds gives "1 : 02 : 05", 125 gives "2 : 05" and 9 gives "09".
			// TimeSpan.Hours excludes whole days, so a span of a day or more shows only the
			// leftover hours.
			return time.Hours > 0 ? $"{time.Hours} : {time.Minutes:00} : {time.Seconds:00}" :
						time.Minutes > 0 ? $"{time.Minutes} : {time.Seconds:00}" :
						$"{time.Seconds:00}";
		}
		
		private IEnumerator Hide_Coroutine ()
		{
			m_TweenHide.BeginInstantly ();
			
			yield return new WaitForSeconds (m_TweenHide.duration);
			
			// Calls GUIBehaviour.Hide, which deactivates the object and calls OnHide.
			base.Hide ();

			m_HideCoroutine = null;
		}
	}
}
