/*
 * Reports a secret room by sending a discovery message and setting the flag on the first player
 * entry; any later entry disables the trigger's GameObject instead.
 */
using UnityEngine;

namespace Game.Gameplay
{
    public class SecretRoomTrigger : Trigger, ISecret
    {
        private bool m_IsDiscovered = false;

        bool ISecret.IsDiscovered
        {
            get { return m_IsDiscovered; }
        }

        protected override void OnPlayerEnter(Player player)
        {
            base.OnPlayerEnter(player);

            if (m_IsDiscovered)
            {
                gameObject.SetActive(false);
                return;
            }

            Messages.Send(MessageID.Secret.Discovered, this, null);
            m_IsDiscovered = true;
        }

    }
}
