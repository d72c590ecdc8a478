/*
 * Gives the interacting player a configured reward inventory item, after playing an optional
 * effect at a set position. The reward settings are looked up once in initialization and reused
 * for every interaction.
 */
using UnityEngine;
using Game.Settings;

namespace Game.Gameplay
{
    public class PokerTableInteractiveObject : InteractiveObject
    {
        [Attributes.SettingsID(typeof(Game.Settings.InventoryItemSettings))]
        [SerializeField] private string m_RewardItemID = null;
        [SerializeField] private GameplayEffect m_Effect = null;
        [SerializeField] private Transform m_EffectPosition = null;

        private InventoryItemSettings m_ItemSettings;

        protected override void OnInitialized()
        {
            base.OnInitialized();

            m_ItemSettings = SettingsManager.GetSettings<InventoryItemSettings>(m_RewardItemID);
        }

        /// <summary>
        /// The agent is treated as the player who receives the item; the effect is skipped when the
        /// manager returns none.
        /// </summary>
        protected override void OnInteraction(Agent agent)
        {
            base.OnInteraction(agent);

            Player player = agent as Player;

            GameplayEffect effect = this.GameplayDirector.EffectManager.GetEffect(m_Effect);
            if(effect != null)
            {
                effect.Activate(m_EffectPosition.position);
            }

            player.PickupInventoryItem(m_ItemSettings);
        }
    }
}
