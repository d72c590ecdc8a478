/*
 * A floating emote icon that faces the main camera and switches between sprites at random
 * intervals, playing a random sound on each switch. Show loads a sprite set, displays its first
 * sprite and enables the object. The update counts down and draws random sprites without repeats
 * until the set runs out, then refills from a source copy. Hide stops the audio and clears both
 * lists.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Game.Gameplay
{
	public class EmoteHUDControl : BaseBehaviour
	{
		[SerializeField]
		private bool m_StartOnEnable;

		[SerializeField]
		private Sprite[] m_DefaultImages;

		[SerializeField]
		private FloatRange m_DefaultSwitchInterval;

		[SerializeField]
		private Sounds m_Sounds;

		private Image m_Icon;

		private Image m_Fill;

		/// <summary>
		/// Holds the sprites still to be drawn in the current round, while m_IconsSource keeps the
		/// full set for refills.
		/// </summary>
		private List<Sprite> m_Icons = new List<Sprite>(16);

		private List<Sprite> m_IconsSource = new List<Sprite>(16);

		private float m_SwitchIconTime;

		private FloatRange m_SwitchInterval;

		private AudioSource m_Audio;

		public void Initialize()
		{
			m_Icon = this.GetComponentInChildren<Image>("Icon", true);
			m_Fill = this.GetComponentInChildren<Image>("Fill", true);
			m_Audio = GetComponent<AudioSource>();
		}

		public void SetProgress(float progress)
		{
			m_Fill.fillAmount = progress;
		}

		public void CleanProgress()
		{
			m_Fill.fillAmount = 0f;
		}

		public void Show(List<Sprite> icons, FloatRange switchInterval)
		{
			m_SwitchInterval = switchInterval;
			LoadIcons(icons);
			SetIcon(first: true);
			SetActive(value: true);
		}

		public void Show(Sprite icon)
		{
			// The previous switch interval is kept. With a single sprite, each switch redraws that
			// same sprite.
			LoadIcon(icon);
			SetIcon();
			SetActive(value: true);
		}

		public void Show()
		{
			m_SwitchInterval = m_DefaultSwitchInterval;
			LoadIcons(m_DefaultImages);
			SetIcon(first: true);
			SetActive(value: true);
		}

		public void Hide()
		{
			if (m_Audio != null)
			{
				m_Audio.Stop();
			}
			m_Icons.Clear();
			m_IconsSource.Clear();
			SetActive(value: false);
		}

		public void RemoveIcons(IList<Sprite> icons)
		{
			if (icons == null)
			{
				return;
			}
			if (icons.Count == 0)
			{
				return;
			}
			// Iterates backward so RemoveAt doesn't shift entries still to be checked. Only the
			// current round shrinks, and the source list is untouched.
			int index = m_Icons.Count;
			while (index-- > 0)
			{
				Sprite item = m_Icons[index];
				if (icons.Contains(item))
				{
					m_Icons.RemoveAt(index);
				}
			}
		}

		private void OnEnable()
		{
			if (!m_StartOnEnable)
			{
				return;
			}
			if (m_DefaultImages.Length == 0)
			{
				return;
			}
			Show();
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
			if (m_Icons == null)
			{
				return;
			}
			m_SwitchIconTime -= Time.deltaTime;
			if (m_SwitchIconTime <= 0f)
			{
				SetIcon();
			}
		}

		private void LateUpdate()
		{
			Camera main = Camera.main;
			if (main == null)
			{
				return;
			}
			// Aligns the icon's forward and up directions with the camera's, so the icon faces the
			// view plane.
			base.transform.LookAt(base.transform.position + main.transform.rotation * Vector3.forward, main.transform.rotation * Vector3.up);
		}

		private void SetIcon(bool first = false)
		{
			Sprite icon = ((!first) ? GetRandomIcon() : m_Icons.GetFirstOrDefault());
			if (icon == null)
			{
				return;
			}
			if (m_Icon == null)
			{
				Initialize();
			}
			m_Icon.sprite = icon;
			// A null interval means the icon never switches again on its own.
			m_SwitchIconTime = m_SwitchInterval != null ? m_SwitchInterval.GetRandomValue() : float.MaxValue;
			PlayRandomSound();
		}

		private void PlayRandomSound()
		{
			if (m_Audio != null)
			{
				AudioClip clip = m_Sounds.Clips.GetRandomElement();
				if (clip != null)
				{
					m_Audio.PlayOneShot(clip);
				}
			}
		}

		private void LoadIcon(Sprite icon)
		{
			m_Icons.Clear();
			m_IconsSource.Clear();
			m_Icons.Add(icon);
			m_IconsSource.Add(icon);
		}

		private void LoadIcons(IList<Sprite> icons)
		{
			m_Icons.Clear();
			m_IconsSource.Clear();
			m_Icons.AddRange(icons);
			m_IconsSource.AddRange(icons);
		}

		private Sprite GetRandomIcon()
		{
			// Refills from the source when a round is used up. For example, 3 sprites each appear
			// once in random order before any repeats.
			if (m_Icons.Count == 0)
			{
				m_Icons.AddRange(m_IconsSource);
			}
			if (m_Icons.Count == 0)
			{
				return null;
			}
			int randomElementIndex = m_Icons.GetRandomElementIndex();
			Sprite result = m_Icons[randomElementIndex];
			m_Icons.RemoveAt(randomElementIndex);
			return result;
		}
	}
}
