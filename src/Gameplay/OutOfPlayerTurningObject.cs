/*
 * Turns this object away from the player while the player is within m_MinDistance, measured
 * between the To2D values of both positions. It stays idle until IGameplayComponent.Initialize has
 * supplied the director.
 */
using UnityEngine;

using Game.Gameplay;

namespace Game.Gameplay
{
    public class OutOfPlayerTurningObject : BaseBehaviour, IGameplayComponent
    {
        [SerializeField]
        private float m_MinDistance = 3f;

        [SerializeField]
        private float m_RotationSpeed = 10f;

        private GameplayDirector m_Director = null;

        private void LateUpdate()
        {
            if(m_Director == null)
            {
                return;
            }

            // The vector points from this object to the player, so negating it below gives the
            // facing away from the player.
            var direction = m_Director.Player.Position.To2D() - Position.To2D();
            if(direction.magnitude > m_MinDistance)
            {
                return;
            }

            // The turn per frame is capped at deltaTime times m_RotationSpeed radians, so the
            // object swings round gradually rather than snapping.
            var vector = Vector3.RotateTowards(transform.forward, -(direction.normalized), Time.deltaTime * m_RotationSpeed, 0);
            transform.rotation = Quaternion.LookRotation(vector);
        }

        void IGameplayComponent.Initialize(GameplayDirector director)
        {
            m_Director = director;
        }
    }
}
