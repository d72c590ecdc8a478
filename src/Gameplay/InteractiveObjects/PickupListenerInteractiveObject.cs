/*
 * Activates itself remotely whenever the player takes an inventory item whose ID matches its
 * activation item, subscribing to that message in initialization and unsubscribing in
 * deinitialization.
 */
using Game.Settings;

namespace Game.Gameplay
{
    public class PickupListenerInteractiveObject : InteractiveObject
    {
        protected override void OnInitialized()
        {
            base.OnInitialized();
            Messages.Subscribe(MessageID.Player.InventoryItemTaken, this, OnInventoryItemCollected);
        }

        protected override void OnDeinitialized()
        {
            base.OnDeinitialized();

            Messages.Unsubscribe(MessageID.Player.InventoryItemTaken, this, OnInventoryItemCollected);
        }

        /// <summary>
        /// Uses RemoteInteraction, so the CanInteract checks are bypassed, and the message sender
        /// is passed as the agent.
        /// </summary>
        private void OnInventoryItemCollected(object sender, object data)
        {
            InventoryItemSettings itemSettings = data as InventoryItemSettings;
            if(itemSettings.ID != ActivationItemID)
            {
                return;
            }

            RemoteInteraction(sender as Agent);
        }
    }
}
