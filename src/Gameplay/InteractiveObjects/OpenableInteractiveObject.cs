/*
 * Door-like object whose open state is stored only in an animator bool, whose name depends on
 * whether it opens backward. Each interaction toggles that bool and plays the matching sound, and
 * it can also turn the collider off for about a second, with OnUpdate turning it back on. When it
 * controls its off-mesh link and needs an activation item, the link stays off until the player
 * picks up that item, and the pickup message is handled once. AI may use it only when allowed and
 * only while it is closed, and a reset closes it silently.
 */
using UnityEngine;
using UnityEngine.AI;

namespace Game.Gameplay
{
    public class OpenableInteractiveObject : AnimatedInteractiveObject
    {
        [Space]
        [Header("Openable Interactive Object")]
        [SerializeField] private bool m_DisableCollider = false;
        [SerializeField] private bool m_IsBackward = false;
        [SerializeField] private AudioClip m_OpenSound = null;
        [SerializeField] private AudioClip m_CloseSound = null;

        [Header("AI Behaviour")]
        [SerializeField] private bool m_ControlOffMeshLink = false;

        private Collider m_Collider;
        private float m_ReactivationTime = 0.0f;
        private OffMeshLink m_OffMeshLink = null;

        /// <summary>
        /// Read from the animator, so it reflects the last parameter that was set.
        /// </summary>
        public bool IsOpen { get { return GetIsOpen(); } }

        /// <summary>
        /// Opens with its sound if the object is closed; does nothing when it is already open.
        /// </summary>
        public void ForceOpen()
        {
            if(IsOpen)
            {
                return;
            }

            Open(false);
        }

        public void ForceClose()
        {
            if(IsOpen == false)
            {
                return;
            }

            Close(false);
        }

        protected override void OnInitialized()
        {
            base.OnInitialized();

            m_Collider = GetComponent<Collider>();

            if(m_ControlOffMeshLink)
            {
                m_OffMeshLink = GetComponent<OffMeshLink>();
                if (ActivationItemID.IsNullOrEmpty() == false)
                {
                    EnableOffMeshLink(false);
                    Messages.Subscribe(MessageID.Player.InventoryItemTaken, this, OnPlayerInventoryItemTaken);
                }
            }
        }

        protected override void OnDeinitialized()
        {
            base.OnDeinitialized();

            // Uses the same condition as the subscription in OnInitialized, so only an object that
            // subscribed unsubscribes.
            if (m_ControlOffMeshLink && ActivationItemID.IsNullOrEmpty() == false)
            {
                Messages.Unsubscribe(MessageID.Player.InventoryItemTaken, this, OnPlayerInventoryItemTaken);
            }
        }

        protected override void OnInteraction(Agent agent)
        {
            if(m_DisableCollider)
            {
                m_Collider.enabled = false;
                // The collider comes back in OnUpdate after one second; interacting at 10.0 s
                // restores it on the first frame after 11.0 s.
                m_ReactivationTime = Time.timeSinceLevelLoad + 1.0f;
            }

            if (IsOpen)
            {
                Close();
            }
            else
            {
                Open();
            }
            
        }

        /// <summary>
        /// AI can only open it: an open object refuses the AI even when AI use is enabled.
        /// </summary>
        protected override bool CanBeUsedByAI(Agent agent)
        {
            return IsUsableByAI && IsOpen == false;
        }

        /// <summary>
        /// Resets close the object without sound; an object that is already closed is left as it
        /// is.
        /// </summary>
        protected override void OnReset()
        {
            base.OnReset();

            if(IsOpen == false)
            {
                return;
            }

            Close(true);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // Zero means no restore is pending, so this check also skips when nothing is
            // scheduled.
            if(m_ReactivationTime > 0.0f && m_ReactivationTime < Time.timeSinceLevelLoad)
            {
                m_Collider.enabled = true;
                m_ReactivationTime = 0.0f;
            }
        }

        /// <summary>
        /// Turns the off-mesh link on once the activation item is taken, then unsubscribes so this
        /// happens only once; other items and non-item data are ignored.
        /// </summary>
        private void OnPlayerInventoryItemTaken(object sender, object data)
        {
            Settings.InventoryItemSettings itemSettings = data as Settings.InventoryItemSettings;
            if(itemSettings == null)
            {
                return;
            }

            if(itemSettings.ID != ActivationItemID)
            {
                return;
            }

            EnableOffMeshLink(true);
            Messages.Unsubscribe(MessageID.Player.InventoryItemTaken, this, OnPlayerInventoryItemTaken);
        }

        private void Open(bool silent = false)
        {
            SetAnimParam(GetParam(), true);

            if(silent)
            {
                return;
            }

            PlayOneShot(m_OpenSound);
        }

        private void Close(bool silent = false)
        {
            SetAnimParam(GetParam(), false);

            if (silent)
            {
                return;
            }

            PlayOneShot(m_CloseSound);
        }

        private string GetParam()
        {
            return m_IsBackward ? "openBackward" : "open";
        }

        private bool GetIsOpen()
        {
            return GetBoolAnimParam(GetParam());
        }

        private void EnableOffMeshLink(bool enable)
        {
            if(m_OffMeshLink == null)
            {
                return;
            }

            m_OffMeshLink.enabled = enable;
        }
    }
}
