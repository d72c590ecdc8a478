/*
 * An animated object that stops the using player from colliding with its first collider. Collision
 * is restored once that player is at least 3 units away, and then the player is forgotten.
 */
using UnityEngine;

namespace Game.Gameplay
{
    using RPG;

    public class CannonInteractiveObject : AnimatedInteractiveObject
    {
        private Collider m_PhysicsCollider;
        private bool m_IsPlayerCollisionIgnored;
        private Player m_Player;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // GetComponentInChildren also checks this object itself, so its own collider wins over
            // a child's.
            m_PhysicsCollider = GetComponentInChildren<Collider>();
        }

        protected override void OnInteraction(Agent agent)
        {
            base.OnInteraction(agent);
            // A non-player agent gives null, and IgnorePlayerCollision then does nothing.
            m_Player = agent as Player;
            IgnorePlayerCollision(true);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (!m_IsPlayerCollisionIgnored)
                return;

            if (m_Player == null)
                return;

            const float minimumDistance = 3;
            var distance = Vector3.Distance(m_Player.Position, Position);

            // Checked every update until the player is 3 units or more from the pivot.
            if (distance < minimumDistance)
                return;

            IgnorePlayerCollision(false);
            m_Player = null;
        }

        private void IgnorePlayerCollision(bool ignore)
        {
            if (m_Player == null)
                return;

            Physics.IgnoreCollision(m_Player.Collider, m_PhysicsCollider, ignore);
            m_IsPlayerCollisionIgnored = ignore;
        }
    }
}
