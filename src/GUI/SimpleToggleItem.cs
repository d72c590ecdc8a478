/*
 * Two-image toggle: IsOn shows ImageOn and hides ImageOff or the reverse, and Awake looks up both
 * images before applying the serialized default.
 */
namespace Game.GUI
{
	using UnityEngine;
	using UnityEngine.UI;

	public class SimpleToggleItem: MonoBehaviour
	{
		// Fields

		[SerializeField]
		private bool m_IsOnDefault;
		private Image m_ImageOn;
		private Image m_ImageOff;

		private bool m_IsOn;

		// Properties

		public bool IsOn
		{
			get { return m_IsOn; }
			set { this.SetIsOn(value); }
		}

		// Methods

		private void Awake()
		{
			m_ImageOn = this.GetComponentInChildren<Image>("ImageOn", true);
			m_ImageOff = this.GetComponentInChildren<Image>("ImageOff", true);

			this.SetIsOn(m_IsOnDefault);
		}

		private void SetIsOn(bool isOn)
		{
			m_IsOn = isOn;

			m_ImageOn.gameObject.SetActive(isOn);
			m_ImageOff.gameObject.SetActive(!isOn);
		}
	}
}
