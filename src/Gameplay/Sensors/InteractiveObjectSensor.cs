/*
 * Picks the one interactive object the player is looking at and announces changes to it through
 * Messages. OnUpdate scans on a fixed timer and takes one of two paths depending on
 * m_ActiveInteraction. With no target, ScanForInteraction tries each registered object in turn and
 * adopts the first one the camera's sphere cast lands on. With a target,
 * UpdateActiveInteractionState repeats the same range, facing and cast checks and drops it on any
 * failure. Enter and Leave messages are paired through SetActiveInteraction and
 * CleanActiveInteraction.
 */
using System.Collections.Generic;
using Game.Settings;
using Game.Utils;
using UnityEngine;

namespace Game.Gameplay
{
    public class InteractiveObjectSensor : ComponentSensor
    {
        private Player m_Player;
        /// <summary>
        /// Seconds between scans, so checks run a few times per second instead of every frame.
        /// </summary>
        private readonly float m_ScanInterval = 0.15f;
        private readonly float m_RaycastRadius = 0.15f;
        /// <summary>
        /// Shared buffer reused by every cast, so casts allocate nothing; SphereCastNonAlloc
        /// reports at most 20 hits and drops the rest.
        /// </summary>
        private readonly RaycastHit[] m_Hits = new RaycastHit[20];
        private float m_InteractiveDistance;
        private float m_ScanDistance;
        /// <summary>
        /// Countdown to the next scan; it starts at zero, so the first update scans at once.
        /// </summary>
        private float m_NextScanTime;
        /// <summary>
        /// Null means no target; while it is set, an Enter has been sent and a matching Leave is
        /// still owed.
        /// </summary>
        private InteractiveObject m_ActiveInteraction;
        private int m_LayerMask;

        protected override void OnSpawn(Agent agent)
        {
            base.OnSpawn(agent);

            m_Player = agent as Player;

            // Distances are read once at spawn, so later changes to the settings are not picked
            // up.
            InteractiveObjectSettings settings = m_Player.GameplayDirector.GameSettings.InteractiveObjects;

            m_InteractiveDistance = settings.InteractiveDistance;
            m_ScanDistance = settings.ScanDistance;
            // Only colliders on these two layers are hit, so objects on other layers are neither
            // found nor block the view.
            m_LayerMask = LayerMask.GetMask("Interaction", "Default");
        }

        protected override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);

            // With 0.02 s frames, 0.15 needs eight decrements to drop to zero or below, so one
            // scan is followed by eight skipped frames.
            if (m_NextScanTime > 0.0f)
            {
                m_NextScanTime = m_NextScanTime - deltaTime;
                return;
            }

            // The timer is reset before the null checks, so a missing player or director still
            // waits a full interval before the next try.
            m_NextScanTime = m_ScanInterval;

            if (m_Player == null)
            {
                return;
            }

            if (m_Player.GameplayDirector == null)
            {
                return;
            }

            if (m_ActiveInteraction == null)
            {
                ScanForInteraction();
            }
            else
            {
                UpdateActiveInteractionState();
            }
        }

        private void ScanForInteraction()
        {
            // Occupying any object other than a HidingBox stops new targets from being found; an
            // existing target is still checked by the other path.
            if (m_Player.InObject != null && !(m_Player.InObject is HidingBox))
            {
                return;
            }

            List<InteractiveObject> interactiveObjects = m_Player.GameplayDirector.InteractiveObjects;

            Camera eyeCamera = m_Player.Camera;
            Vector3 eyePosition = eyeCamera.transform.position;
            Vector3 eyeForward = eyeCamera.transform.forward;

            for (int i = 0; i < interactiveObjects.SafeCount(); i++)
            {
                InteractiveObject currentInteractiveObject = interactiveObjects[i];

                if (!currentInteractiveObject.ShowInteraction)
                {
                    continue;
                }

                // While hidden, only openable objects are candidates.
                if (!(currentInteractiveObject is OpenableInteractiveObject) && m_Player.IsHidden)
                {
                    continue;
                }

                // Range is measured from this sensor's transform, while the cast starts at the
                // camera; a positive per-object ScanDistance overrides the settings value, so 0
                // falls back to m_ScanDistance.
                Vector3 toObject = currentInteractiveObject.ScanPosition - transform.position;
                float distance = (currentInteractiveObject.ScanDistance > 0.0f) ? currentInteractiveObject.ScanDistance : m_ScanDistance;

                if (toObject.magnitude > distance)
                {
                    continue;
                }

                // Only the sign of the dot product matters, so toObject need not be normalized; a
                // negative value means the object is more than 90 degrees off the view direction.
                float forwardness = Vector3.Dot(eyeForward, toObject);
                bool behindEye = (forwardness < 0.0f);

                if (behindEye)
                {
                    continue;
                }

                // Trigger-activated objects need Collide so the cast can report their trigger
                // colliders.
                QueryTriggerInteraction interactionMode = currentInteractiveObject.IsTriggerActivation ? QueryTriggerInteraction.Collide 
                                                                                                       : QueryTriggerInteraction.Ignore;

                // The cast follows the view direction rather than aiming at the object, so an
                // object only counts when the player is looking at it; each candidate repeats the
                // cast with its own length.
                int hitCount = Physics.SphereCastNonAlloc(eyePosition, m_RaycastRadius, eyeForward, m_Hits, distance, m_LayerMask, interactionMode);
                if (hitCount == 0)
                {
                    continue;
                }

                var raycastHitInfo = RayCastUtils.GetFirstHitInfo(m_Hits, hitCount);
                var go = raycastHitInfo.collider.gameObject;

                // The lookup checks the hit object and then only its direct parent, so a collider
                // deeper in the hierarchy is not matched.
                InteractiveObject scannedObject = go.GetComponent<InteractiveObject>();

                if (scannedObject == null
                && go.transform.parent != null)
                {
                    scannedObject = go.transform.parent.GetComponent<InteractiveObject>();
                }

                if (scannedObject == null)
                {
                    continue;
                }

                // A hit on a different registered object is skipped here; that object can still
                // match on its own turn in the loop.
                if (scannedObject != currentInteractiveObject)
                {
                    continue;
                }

                SetActiveInteraction(scannedObject);
                // The first matching candidate in list order wins.
                break;
            }
        }

        private void UpdateActiveInteractionState()
        {
            Camera eyeCamera = m_Player.Camera;
            Vector3 eyePosition = eyeCamera.transform.position;
            Vector3 eyeForward = eyeCamera.transform.forward;

            // These are the same checks as in the scan, and any failure sends Leave; only the
            // HidingBox and hidden-player filters are not applied again.
            Vector3 toObject = m_ActiveInteraction.ScanPosition - transform.position;
            float distance = (m_ActiveInteraction.ScanDistance > 0.0f) ? m_ActiveInteraction.ScanDistance : m_ScanDistance;

            if (toObject.magnitude > distance)
            {
                CleanActiveInteraction();
                return;
            }

            float forwardness = Vector3.Dot(eyeForward, toObject);
            bool behindEye = (forwardness < 0.0f);

            if (behindEye)
            {
                CleanActiveInteraction();
                return;
            }

            QueryTriggerInteraction interactionMode = m_ActiveInteraction.IsTriggerActivation ? QueryTriggerInteraction.Collide
                                                                                               : QueryTriggerInteraction.Ignore;

            int hitCount = Physics.SphereCastNonAlloc(eyePosition, m_RaycastRadius, eyeForward, m_Hits, distance, m_LayerMask, interactionMode);
            if (hitCount == 0)
            {
                CleanActiveInteraction();
                return;
            }

            var raycastHitInfo = RayCastUtils.GetFirstHitInfo(m_Hits, hitCount);
            var go = raycastHitInfo.collider.gameObject;

            InteractiveObject scannedObject = go.GetComponent<InteractiveObject>();

            if (scannedObject == null
            && go.transform.parent != null)
            {
                scannedObject = go.transform.parent.GetComponent<InteractiveObject>();
            }

            // A null lookup also differs from the target, so hitting something without an
            // InteractiveObject ends the interaction.
            if (scannedObject != m_ActiveInteraction)
            {
                CleanActiveInteraction();
            }
        }

        private void SetActiveInteraction(InteractiveObject interactiveObject)
        {
            // This guard stops a second Enter being sent for the same object.
            if (m_ActiveInteraction == interactiveObject)
            {
                return;
            }

            m_ActiveInteraction = interactiveObject;
            
            Messages.Send(MessageID.InteractiveObject.Enter, m_ActiveInteraction, m_Player);
        }

        private void CleanActiveInteraction()
        {
            // Leave is sent before the field is cleared, so listeners receive the object that was
            // left.
            Messages.Send(MessageID.InteractiveObject.Leave, m_ActiveInteraction, m_Player);

            m_ActiveInteraction = null;
        }
    }
}
