/*
 * Pulses an animator flag named "on" when the player looks toward this object, at most once per
 * cooldown. Each enabled frame clears the flag first. It then sets the flag again only if the
 * object lies inside the player's view cone and the cooldown has run out, so the flag stays true
 * for a single frame per activation. IsEnabled gates the whole update, and turning it off also
 * clears the flag.
 */
using UnityEngine;

namespace Game.Gameplay
{
    [RequireComponent(typeof(Animator), typeof(Flare))]
    public class AnimatedShiningObject : BaseBehaviour, IGameplayObject
    {
        [SerializeField]
        private float m_Cooldown = 4f;

        [SerializeField]
        private bool m_IsEnabledDefault = true;

        private bool m_IsEnabled = true;

        private GameplayDirector m_Director;

        private Animator m_Animator;

        private float m_NextActivationTime;

        private bool m_IsInitialized;

        public bool IsEnabled
        {
            get => m_IsEnabled;
            set => SetIsEnabled(value);
        }

        bool IGameplayObject.IsInitialized => m_IsInitialized;

        GameplayDirector IGameplayObject.GameplayDirector
        {
            get => m_Director;
        } 

        void IGameplayObject.Initialize(GameplayDirector director)
        {
            m_Director = director;
            // Must be found before IsEnabled is assigned below, since SetIsEnabled reads the
            // animator.
            m_Animator = GetComponentInChildren<Animator>(true);
            IsEnabled = m_IsEnabledDefault;
            m_IsInitialized = true;
        }

        void IGameplayObject.Deinitialize()
        {
        }

        void IGameplayObject.Reset()
        {
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            if (!IsEnabled)
            {
                return;
            }
            // Cleared every enabled frame so that a true value set below lasts just one frame.
            m_Animator.SetBool("on", false);

            if (!IsPlayerLookingAtObject())
            {
                return;
            }

            var time = Time.timeSinceLevelLoad;
            if (time < m_NextActivationTime)
            {
                return;
            }

            m_Animator.SetBool("on", true);
            // With a 4 second cooldown and an activation at 10s since level load, the next pulse
            // can come at 14s or later.
            m_NextActivationTime = time + m_Cooldown;
        }

        private bool IsPlayerLookingAtObject()
        {
            var player = m_Director.Player;
            if (player == null)
            {
                return false;
            }

            // This is the angle between the player's facing and the direction to this object. It
            // is compared against half the camera's field of view, so 60 degrees gives a 30 degree
            // cone.
            var angle = Vector3.Angle(
                player.Forward, 
                transform.position - player.Position
            );
            return (angle < (player.Camera.fieldOfView *0.5f));
        }

        private void SetIsEnabled(bool value)
        {
            m_IsEnabled = value;

            if (!m_Animator.isActiveAndEnabled)
            {
                return;
            }

            if (!value)
            {
                m_Animator.SetBool("on", false);
            }
        }

    }
}
