/*
 * Base for machines that take a set number of one inventory item as payment. Subclasses call
 * HasRequiredItems to check the player's inventory, then ProcessPayment to remove the items.
 * Separately, each update toggles an optional effect object, showing it only when the player is
 * within range and roughly facing the machine; this is rechecked every 0.2 seconds.
 */
using Game.Attributes;
using UnityEngine;

namespace Game.Gameplay
{
    public abstract class VendingMachineInteractiveObject : InteractiveObject
    {
        [SerializeField, SettingsID(typeof(Game.Settings.InventoryItemSettings))]
        private string m_RequiredItemID;

        [SerializeField]
        private int m_ItemsRequired;

        [SerializeField]
        private bool m_IsSupportingAds;

        [Header("Effect")]
        [SerializeField]
        private GameObject m_Effect;

        [SerializeField]
        private float m_EffectVisibleRange = 20f;

        private float m_CheckTimer;

        public string RequiredItemID => m_RequiredItemID;

        public int ItemsRequired => m_ItemsRequired;

        protected bool HasRequiredItems(Player player)
        {
            if (player == null)
            {
                return false;
            }
            var itemCount =  player.GetInventoryItemCount(m_RequiredItemID);
            // With ItemsRequired 0, any non-null player passes.
            return (itemCount >= ItemsRequired);
        }

        protected void ProcessPayment(Player player)
        {
            if (player == null)
            {
                return;
            }
            // Removes one item per call, so ItemsRequired 3 means three removals.
            for (int i = 0; i < m_ItemsRequired; i++)
            {
                player.RemoveFromInventory(m_RequiredItemID);
            }
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (!m_IsInitialized)
            {
                return;
            }
            UpdateEffect();
        }

        private void UpdateEffect()
        {
            if (m_Effect == null)
            {
                return;
            }

            var player = GameplayDirector.Player;
            if (player == null)
            {
                return;
            }

            var distanceVector = Position - player.Position;
            var distance = distanceVector.magnitude;

            // Throttles the range and facing check to five times per second.
            m_CheckTimer -= Time.deltaTime;
            if (m_CheckTimer > 0f)
            {
                return;
            }
            m_CheckTimer = 0.2f;

            if (distance > m_EffectVisibleRange)
            {
                m_Effect.SetActive(false);
                return;
            }

            var dot = Vector3.Dot(
                player.Forward.normalized,
                distanceVector.normalized
            );

            // A negative dot product means the machine lies behind the player, so the effect is
            // hidden.
            if (dot < 0f)
            {
                m_Effect.SetActive(false);
                return;
            }

            m_Effect.SetActive(true);
        }
    }
}
