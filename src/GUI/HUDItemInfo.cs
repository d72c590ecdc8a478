/*
 * An info panel showing an optional name, description and icon, each section hidden when its value
 * is empty. Show resets alpha and horizontal scale to zero and starts the InfoShow tween sequence,
 * while Hide starts the other tween sequence.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Game.GUI
{
	public class HUDItemInfo : GUIBehaviour
	{
		[Header("Sounds")]
		[SerializeField]
		private AudioClip m_ShowSound;

		[SerializeField]
		private AudioClip m_HideSound;

		private Text m_TextName;

		private Text m_TextDescription;

		private Image m_Image;

		private CanvasGroup m_CanvasGroup;

		private RectTransform m_Description;

		private RectTransform m_Name;

		private TweenSequence m_TweenInfoShow;

		private TweenSequence m_TweenInfoHide;

		public void Show(string name, string description, Sprite icon)
		{
			// The panel is visible if any of the three parts has content. With all three empty it
			// is just deactivated and no tween runs.
			bool isVisible = !name.IsNullOrEmpty() || !description.IsNullOrEmpty() || icon != null;
			SetActive(isVisible);
			if (isVisible)
			{
				m_CanvasGroup.alpha = 0f;
				// Zero alpha and zero X scale give the show tween a fixed starting state on every
				// show.
				base.transform.localScale = new Vector3(0f, 1f, 1f);
				SetName(name);
				SetDescription(description);
				SetIcon(icon);
				m_TweenInfoShow.BeginSequence();
				OnShow();
			}
		}

		public void Hide()
		{
			// Only an active panel is hidden, so repeated Hide calls don't restart the hide tween.
			if (!base.gameObject.activeSelf)
			{
				return;
			}
			m_TweenInfoHide.BeginSequence();
			OnHide();
		}

		protected override void OnInitialize()
		{
			base.OnInitialize();
			m_TextName = this.GetComponentInChildren<Text>("TextName", true);
			m_TextDescription = this.GetComponentInChildren<Text>("TextDescription", true);
			m_Image = this.GetComponentInChildren<Image>("Image", true);
			m_Name = this.GetComponentInChildren<RectTransform>("Name", true);
			m_Description = this.GetComponentInChildren<RectTransform>("Description", true);
			m_CanvasGroup = GetComponent<CanvasGroup>();
			foreach (TweenSequence tweenSequence in GetComponentsInChildren<TweenSequence>(true))
			{
				// Any sequence not named InfoShow becomes the hide sequence. If several exist, the
				// last one found wins.
				if (tweenSequence.sequenceName == "InfoShow")
				{
					m_TweenInfoShow = tweenSequence;
				}
				else
				{
					m_TweenInfoHide = tweenSequence;
				}
			}
			// Every section starts hidden until Show supplies content.
			SetName(null);
			SetDescription(null);
			SetIcon(null);
		}

		private void SetName(string text)
		{
			if (text.IsNullOrEmpty())
			{
				m_Name.gameObject.SetActive(false);
			}
			else
			{
				m_Name.gameObject.SetActive(true);
				m_TextName.text = text;
			}
		}

		private void SetDescription(string text)
		{
			if (text.IsNullOrEmpty())
			{
				m_Description.gameObject.SetActive(false);
			}
			else
			{
				m_Description.gameObject.SetActive(true);
				m_TextDescription.text = text;
			}
		}

		private void SetIcon(Sprite sprite)
		{
			// The sprite is assigned even when null, but the image is shown only for a non-null
			// sprite.
			m_Image.sprite = sprite;
			m_Image.gameObject.SetActive(sprite != null);
		}
	}
}
