/*
 * Rigid object that a character controller shoves horizontally on contact. It plays a sound and
 * sometimes broadcasts a noise message that can draw enemies.
 */
using UnityEngine;

namespace Game.Gameplay
{
    public class PushableItem : BaseBehaviour, IAttractiveObject
    {
        [SerializeField]
        private float m_PushForce = 2f;

        [Range(0f, 1f)]
        [SerializeField]
        private float m_AttractEnemyChance = 1f;

        [SerializeField]
        private AudioClip m_Sound;

        private AudioSource m_AudioSource;

        protected override void OnStart()
        {
            base.OnStart();
            m_AudioSource = GetComponent<AudioSource>();
        }

        internal void OnControllerColliderHit(ControllerColliderHit hit)
        {
            Debug.Log("Hit " + hit.gameObject.name);

            // Only non-kinematic rigidbodies are pushed, since setting velocity does not move
            // kinematic ones.
            var rigidbody = hit.collider.attachedRigidbody;
            if (rigidbody == null)
            {
                return;
            }
            if (rigidbody.isKinematic)
            {
                return;
            }

            var force = hit.moveDirection;
            // Hits with a strongly downward direction, such as standing on the object, do not push
            // it.
            if (force.y < -0.3f)
            {
                return;
            }
            var pushDirection = new Vector3(force.x, 0f, force.z);
            // The vertical part is dropped, so the velocity is the horizontal move direction
            // scaled by m_PushForce.
            rigidbody.velocity = pushDirection * m_PushForce;
            PlaySound();
            TryAttractEnemy();
        }

        #region IAttractiveObject

        Vector3 IAttractiveObject.Position => Position;

        void IAttractiveObject.Inspect(Agent agent)
        {
        }

        private void TryAttractEnemy()
        {
            if (m_AttractEnemyChance == 0f)
            {
                return;
            }

            // The range covers 0 to 1, so with chance 0.25 roughly a quarter of pushes send the
            // message, and chance 1 always does.
            var value = Random.Range(0f, 1f);
            if (value > m_AttractEnemyChance)
            {
                return;
            }

            Messages.Send(MessageID.Noise.Appeared, this);
        }

        #endregion

        private void PlaySound()
        {
            if (m_AudioSource == null)
            {
                return;
            }
            if (m_Sound == null)
            {
                return;
            }
            // Skipped while the source is playing, so continuous pushing does not stack the clip.
            if (m_AudioSource.isPlaying)
            {
                return;
            }

            m_AudioSource.PlayOneShot(m_Sound);

        }
    }
}
