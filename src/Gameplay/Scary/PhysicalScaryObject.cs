/*
 * Launches a scary object with physics. On activation it makes its Rigidbody non-kinematic and
 * applies an impulse toward a ForcePoint, which is either the one set in the inspector or a random
 * one collected from the children at initialization. Nothing is pushed if there is no Rigidbody or
 * no point.
 */
using UnityEngine;

namespace Game.Gameplay
{
    /// <summary>
    /// Strasidelny objekt poziti fyziky pro svuj efekt
    /// </summary>
    public class PhysicalScaryObject : ScaryObject
    {
        [SerializeField] private float m_ForcePower = 100f;
        [Tooltip("Smer ve kterem bude objekt vymrsten, pokud nevyplneno, vybere se nahodny ze vsech moznych")]
        [SerializeField] private ForcePoint m_ForceDirection;

        private ForcePoint[] m_ForceDirections;
        private Rigidbody m_RigidBody;

        protected override void OnInitialize()
        {
            base.OnInitialize();

            m_ForceDirections = GetComponentsInChildren<ForcePoint>();
            m_RigidBody = GetComponent<Rigidbody>();
        }
        protected override void OnActivate()
        {
            base.OnActivate();

            if (m_RigidBody == null)
                return;

            ForcePoint toPoint = GetForcePoint();

            if (toPoint == null)
                return;

            m_RigidBody.isKinematic = false;
            // The direction is normalized, so only m_ForcePower sets the strength; a point 2 units
            // away with power 100 gives an impulse of magnitude 100.
            Vector3 force = (toPoint.Position - Position).normalized * m_ForcePower;
            m_RigidBody.AddForce(force, ForceMode.Impulse);
        }

        private ForcePoint GetForcePoint()
        {
            if (m_ForceDirection != null)
                return m_ForceDirection;

            return m_ForceDirections.GetRandomElement();
        }
    }
}
