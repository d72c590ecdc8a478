/*
 * Noise item that drops when the player touches it instead of being pushed. The first player
 * contact makes its rigidbody dynamic, stops it colliding with that player's collider, and starts
 * a fall. FixedUpdate then sphere-casts downward each physics step and makes noise on reaching
 * ground, or after two seconds if no ground is found. It stays finished until reset, which
 * restores the kinematic state and the ignored collisions.
 */
using UnityEngine;

namespace Game.Gameplay
{
    [RequireComponent(typeof(Collider))]
    public class HangingNoiseMakingItem : NoiseMakingItem
    {
        [SerializeField]
        private float m_HitTestDistance = 0.2f;

        [SerializeField]
        private Transform m_GroundHitTest;


        private bool m_IsFinished;

        private bool m_IsFalling;

        private int m_GroundLayerMask;

        private float m_ReportTime;

        private Collider m_ActivatingCollider;

        public override bool IsFinished => m_IsFinished; 

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_IsFinished = false;
            // Only the Default layer counts as ground for the sphere cast.
            m_GroundLayerMask = LayerMask.GetMask("Default");
        }

        protected override void OnReset()
        {
            base.OnReset();
            m_Rigidbody.isKinematic = true;
            m_IsFinished = false;
            m_IsFalling = false;
            m_ReportTime = 0f;
            SetIgnoreCollider(m_ActivatingCollider, false);
        }

        /// <summary>
        /// Replaces the base behaviour, so no push force or immediate noise is applied here.
        /// </summary>
        protected override void OnPlayerTriggerEnter(Collider playerCollider)
        {
            if (m_IsFinished)
            {
                return;
            }
            if (m_Rigidbody != null)
            {
                m_Rigidbody.isKinematic = false;
            }
            m_IsFalling = true;
            // Fallback deadline: noise is made two seconds after release even if ground is never
            // detected.
            m_ReportTime = Time.timeSinceLevelLoad + 2f;
            m_IsFinished = true;
            m_ActivatingCollider = playerCollider;
            SetIgnoreCollider(playerCollider, true);
        }

        private void FixedUpdate()
        {
            if (!m_IsFalling)
            {
                return;
            }
            if (m_ReportTime < Time.timeSinceLevelLoad)
            {
                m_IsFalling = false;
                MakeNoise();
                return;
            }

            var hitPosition = Position;
            // Without a dedicated probe, the cast starts at the object's position and reaches 1
            // unit. With a probe it uses m_HitTestDistance, which defaults to 0.2.
            var distance = 1f;
            if (m_GroundHitTest != null)
            {
                hitPosition = m_GroundHitTest.position;
                distance = m_HitTestDistance;
            }
            
            var isHit = Physics.SphereCast(
                hitPosition, 0.1f, Vector3.down, out var hit,
                distance, m_GroundLayerMask, QueryTriggerInteraction.Ignore
            );
            if (!isHit)
            {
                return;
            }
            m_IsFalling = false;
            MakeNoise();
        }

        private void SetIgnoreCollider(Collider activator, bool ignoreActivator)
        {

            if (activator == null)
            {
                return;
            }

            foreach (var c in GetComponentsInChildren<Collider>())
            {
                // Trigger colliders are left alone so the object still receives trigger events.
                if (c.isTrigger)
                {
                    continue;
                }
                Physics.IgnoreCollision(c, activator, ignoreActivator);
            }
        }
    }
}
