/*
 * An object that, unless marked static, falls when used by making its Rigidbody non-kinematic and
 * turning on gravity.
 */
using UnityEngine;

namespace Game.Gameplay
{
    using RPG;

    public class HangingInteractiveObject : InteractiveObject
    {
        #region INSPECTOR FIELDS

        [SerializeField] private bool m_IsStatic;

        #endregion

        private Rigidbody m_Rigidbody;

        protected override void OnInitialized()
        {
            base.OnInitialized();
            // A Rigidbody is needed unless m_IsStatic is set, because a non-static interaction
            // writes to it.
            m_Rigidbody = GetComponent<Rigidbody>();
        }

        protected override void OnInteraction(Agent agent)
        {
            base.OnInteraction(agent);

            if (m_IsStatic)
                return;

            m_Rigidbody.isKinematic = false;
            m_Rigidbody.useGravity = true;
        }
    }
}
