/*
 * Starts the idle animation of the HangingBody children while a collider tagged "Player" is inside
 * this box trigger, and stops them when it leaves. Initialize stores the director and collects the
 * bodies present under the object at that moment; bodies added later are not animated.
 * Deinitialize and Reset do nothing, so the bodies keep their current state.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Game.Gameplay
{
    [RequireComponent(typeof(BoxCollider))]
    public class DungeonAnimatedZone : BaseBehaviour, IGameplayObject
    {
        private GameplayDirector m_Director;
        private bool m_IsInitialized;
        private List<HangingBody> m_Bodies = new List<HangingBody>(4);

        bool IGameplayObject.IsInitialized => m_IsInitialized;
        GameplayDirector IGameplayObject.GameplayDirector => m_Director;

        void IGameplayObject.Initialize(GameplayDirector director)
        {
            m_Director = director;
            // AddRange appends, so a second Initialize would list each body twice.
            m_Bodies.AddRange(GetComponentsInChildren<HangingBody>());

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
            // Only the tag is checked; unlike Trigger, no Agent component is required.
            if (!IsPlayer(other)) return;
            StartAnimations();
        }

        private void OnTriggerExit(Collider other)
        {
            if (!IsPlayer(other)) return;
            StopAnimations();
        }


        private bool IsPlayer(Collider collider)
        {
            return collider.CompareTag("Player");
        }

        private void StartAnimations()
        {
            foreach (HangingBody body in m_Bodies)
            {
                body.Idle();
            }
        }

        private void StopAnimations()
        {
            foreach (HangingBody body in m_Bodies)
            {
                body.Stop();
            }
        }

        private void OnDrawGizmos()
        {
            BoxCollider collider = GetComponent<BoxCollider>();
            Gizmos.color = new Color(255, 255, 0, 0.25f);

            // Drawing through this matrix makes the cube follow the object's rotation and scale,
            // matching the BoxCollider.
            Matrix4x4 m = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);
            Gizmos.matrix = m;

            Gizmos.DrawCube(collider.center, collider.size);

        }
    }
}
