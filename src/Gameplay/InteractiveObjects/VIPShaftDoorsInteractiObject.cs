/*
 * Door built on an animated interactive object. It sets an animator "open" flag on success and a
 * "refuse" flag on failure, and has handlers that play the door and window sounds.
 */
using UnityEngine;

namespace Game.Gameplay
{
    public class VIPShaftDoorsInteractiObject : AnimatedInteractiveObject
    {
        [Space]
        [SerializeField]
        private AudioClip m_OpenSound;

        [SerializeField]
        private AudioClip m_WindowOpenSound;

        [SerializeField]
        private AudioClip m_WindowClosedSound;

        private bool m_RefuseParam;

        /// <summary>
        /// Hashes are computed once per instance so SetAnimParam avoids string lookups.
        /// </summary>
        private int m_RefuseParamHash = Animator.StringToHash("refuse");

        private int m_OpenParamHash = Animator.StringToHash("open");

        protected override void OnInteraction(Agent agent)
        {
            SetAnimParam(m_OpenParamHash, true);
        }

        protected override void OnInteractionFailed()
        {
            base.OnInteractionFailed();
            SetAnimParam(m_RefuseParamHash, true);
        }
     
        private void OnWindowOpen()
        {
            Audio.PlayOneShot(m_WindowOpenSound);
        }

        /// <summary>
        /// Clearing refuse here lets a later failed interaction set it again and replay the
        /// refusal.
        /// </summary>
        private void OnWindowClose()
        {
            SetAnimParam(m_RefuseParamHash, false);
            Audio.PlayOneShot(m_WindowClosedSound);
        }

        private void OnDoorOpen()
        {
            Audio.PlayOneShot(m_OpenSound);
        }

    }
}
