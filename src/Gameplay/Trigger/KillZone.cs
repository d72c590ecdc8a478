/*
 * Tracks an Agent inside its box trigger and listens for InteractiveObject.Activated messages,
 * reacting only to those sent by m_Activator. The enter and exit callbacks keep m_EnemyInside up
 * to date, and the message handler filters the sender and returns when the activator is an
 * openable object that is already open. Deinitialize and Reset are empty, so the subscription and
 * the tracked agent stay in place across them.
 */
using UnityEngine;

namespace Game.Gameplay
{
    [RequireComponent(typeof(BoxCollider))]
    public class KillZone : BaseBehaviour, IGameplayObject
    {
        [SerializeField] private InteractiveObject m_Activator;
        private GameplayDirector m_Director;

        /// <summary>
        /// Holds a single agent. A second agent entering replaces the first, and any agent leaving
        /// clears the field even if another one is still inside.
        /// </summary>
        private Agent m_EnemyInside;

        private bool m_IsInitialized;

        bool IGameplayObject.IsInitialized => m_IsInitialized;
        GameplayDirector IGameplayObject.GameplayDirector => m_Director;

        void IGameplayObject.Initialize(GameplayDirector director)
        {
            m_Director = director;

            // The subscription is made once, on initialization, with this object as the owner.
            Messages.Subscribe(MessageID.InteractiveObject.Activated, this, OnInteractiveObjectActivated);

            m_IsInitialized = true;
        }

        void IGameplayObject.Deinitialize()
        {

        }

        void IGameplayObject.Reset()
        {

        }



        private void OnTriggerEnter(Collider other)
        {
            // GetComponentInParent also finds an Agent on an ancestor, so colliders on child
            // objects count. Tags are not checked.
            var agent = other.GetComponentInParent<Agent>();
            if (agent == null) return;

            m_EnemyInside = agent;
        }

        private void OnTriggerExit(Collider other)
        {
            var agent = other.GetComponentInParent<Agent>();
            if (agent == null) return;

            m_EnemyInside = null;
        }


        private void OnInteractiveObjectActivated(object sender, object data)
        {
            InteractiveObject interactable = sender as InteractiveObject;
            if (interactable == null) return;
            // Messages from any other interactive object are ignored.
            if (interactable != m_Activator) return;

            var openableActivator = m_Activator as OpenableInteractiveObject;
            // The `as` cast yields null for activators that are not openable, and those pass this
            // check.
            if (openableActivator != null && openableActivator.IsOpen) return;
        }

        private void OnDrawGizmos()
        {
            BoxCollider collider = GetComponent<BoxCollider>();
            Gizmos.color = new Color(255, 0, 0, 0.25f);

            Matrix4x4 m = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);
            Gizmos.matrix = m;

            Gizmos.DrawCube(collider.center, collider.size);
        }
    }
}
