/*
 * Shows an IHintItem's icon and label in child components named "Icon" and "Text", which are
 * looked up once in OnInitialize, so SetItem has to be called after that.
 */
using Game.Gameplay;
using Game.Localization;
using UnityEngine;
using UnityEngine.UI;

namespace Game.GUI
{
    public class HUDHintItem : GUIBehaviour
    {
        private Image m_Image;
        private Text  m_Text;

        public void SetItem(IHintItem item)
        {
            m_Image.sprite = item.Icon;
            // A non-empty Label is used as it is; otherwise the text comes from localizing
            // LabelID.
            m_Text.text    = item.Label.IsNullOrEmpty() ? LocalizationManager.GetText(item.LabelID) : item.Label;
        }

        protected override void OnInitialize()
        {
            base.OnInitialize();

            m_Image = this.GetComponentInChildren<Image>("Icon", true);
            m_Text  = this.GetComponentInChildren<Text> ("Text", true);
        }
    }
}
