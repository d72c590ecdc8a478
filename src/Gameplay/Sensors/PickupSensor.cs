/*
 * Tracks which pickup the player's camera is aimed at and reports changes through Messages. On a
 * timer, OnUpdate either searches the director's pickup list with ScanForPickups or rechecks the
 * current pickup with UpdateActivePickupState. A candidate counts only when it is in range, in
 * front of the camera, and is what a sphere cast along the view direction hits. Hiding clears the
 * current pickup, and Enter and Leave messages are paired through SetActivePickup and
 * CleanActivePickup.
 */
using System.Collections.Generic;
using Game.Utils;
using UnityEngine;

namespace Game.Gameplay
{
    public class PickupSensor : ComponentSensor
    {
        /// <summary>
        /// These values are serialized, so the inspector can override the defaults shown here.
        /// </summary>
        [SerializeField]
        private float m_ScanInterval = 0.15f;

        /// <summary>
        /// This fallback reach applies when a pickup's own PickupDistance is not positive; for
        /// example, a setting of 0 gives 2.5.
        /// </summary>
        [SerializeField]
        private float m_PickupDistance = 2.5f;

        private Player m_Player;
        private readonly float m_RaycastRadius = 0.15f;
        private readonly RaycastHit[] m_Hits = new RaycastHit[20];
        private float m_NextScanTime;
        private Pickup m_ActivePickup;
        private int m_LayerMask;

        protected override void OnSpawn(Agent agent)
        {
            base.OnSpawn(agent);

            m_Player = agent as Player;
            // Adding the Pickup layer lets pickup colliders be hit, and objects on Default or
            // Interaction can block the cast.
            m_LayerMask = LayerMask.GetMask("Pickup", "Default", "Interaction");
        }

        protected override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);

            if (m_NextScanTime > 0.0f)
            {
                m_NextScanTime = m_NextScanTime - deltaTime;
                return;
            }

            m_NextScanTime = m_ScanInterval;

            if (m_Player == null)
            {
                return;
            }

            // When the player hides, the current pickup gets a Leave on the next scan tick and no
            // new search runs while hidden.
            if (m_Player.IsHidden)
            {
                if (m_ActivePickup != null)
                {
                    CleanActivePickup();
                }

                return;
            }

            if (m_Player.GameplayDirector == null)
            {
                return;
            }

            if (m_ActivePickup == null)
            {
                ScanForPickups();
            }
            else
            {
                UpdateActivePickupState();
            }
        }

        private void ScanForPickups()
        {
            List<Pickup> pickups = m_Player.GameplayDirector.Pickups;

            Camera eyeCamera = m_Player.Camera;
            Vector3 eyePosition = eyeCamera.transform.position;
            Vector3 eyeForward = eyeCamera.transform.forward;

            for (int i = 0; i < pickups.SafeCount(); i++)
            {
                Pickup currentPickup = pickups[i];

                // Range here is measured from the camera, and the dot product below uses only its
                // sign, so the unnormalized vector is enough.
                Vector3 toObject = currentPickup.Position - eyePosition;
                float distance = (currentPickup.Settings.PickupDistance > 0.0f) ? currentPickup.Settings.PickupDistance : m_PickupDistance;

                if (toObject.magnitude > distance)
                {
                    continue;
                }

                float forwardness = Vector3.Dot(eyeForward, toObject);
                bool behindEye = (forwardness < 0.0f);

                if (behindEye)
                {
                    continue;
                }
                
                // Trigger colliders are always ignored, so a pickup must have a solid collider to
                // be found.
                int hitCount = Physics.SphereCastNonAlloc(eyePosition, m_RaycastRadius, eyeForward.normalized, m_Hits, distance, m_LayerMask, QueryTriggerInteraction.Ignore);
                if (hitCount == 0)
                {
                    continue;
                }

                var raycastHitInfo = RayCastUtils.GetFirstHitInfo(m_Hits, hitCount);
                var go = raycastHitInfo.collider.gameObject;

                // If the hit object has no Pickup, GetComponentInParent searches up its ancestors,
                // so colliders nested under a pickup still resolve to it.
                Pickup scannedObject = go.GetComponent<Pickup>();

                if (scannedObject == null)
                {
                    scannedObject = go.GetComponentInParent<Pickup>();
                }

                if (scannedObject == null)
                {
                    continue;
                }

                // A hit on another pickup is skipped for this candidate; that pickup can still
                // match on its own turn.
                if (scannedObject != currentPickup)
                {
                    continue;
                }

                // The loop continues after a match; SetActivePickup ignores a repeat of the same
                // pickup.
                SetActivePickup(scannedObject);
            }
        }

        private void UpdateActivePickupState()
        {
            Camera eyeCamera = m_Player.Camera;
            Vector3 eyePosition = eyeCamera.transform.position;
            Vector3 eyeForward = eyeCamera.transform.forward;

            Vector3 toObject = m_ActivePickup.Position - eyePosition;

            float distance = (m_ActivePickup.Settings.PickupDistance > 0.0f) ? m_ActivePickup.Settings.PickupDistance : m_PickupDistance;
            if (toObject.magnitude > distance)
            {
                CleanActivePickup();
                return;
            }

            float forwardness = Vector3.Dot(eyeForward, toObject);
            bool behindEye = (forwardness < 0.0f);

            if (behindEye)
            {
                CleanActivePickup();
                return;
            }

            int hitCount = Physics.SphereCastNonAlloc(eyePosition, m_RaycastRadius, eyeForward.normalized, m_Hits, distance, m_LayerMask, QueryTriggerInteraction.Ignore);
            if (hitCount == 0)
            {
                CleanActivePickup();
                return;
            }

            var raycastHitInfo = RayCastUtils.GetFirstHitInfo(m_Hits, hitCount);
            var go = raycastHitInfo.collider.gameObject;

            Pickup scannedObject = go.GetComponent<Pickup>();

            if (scannedObject == null)
            {
                scannedObject = go.GetComponentInParent<Pickup>();
            }

            // A null lookup also differs from the current pickup, so hitting unrelated geometry
            // clears the active pickup.
            if (scannedObject != m_ActivePickup)
            {
                CleanActivePickup();
            }
        }

        private void SetActivePickup(Pickup pickup)
        {
            if (m_ActivePickup == pickup)
            {
                return;
            }

            m_ActivePickup = pickup;
            
            Messages.Send(MessageID.Pickup.Enter, m_ActivePickup, m_Player);
        }

        private void CleanActivePickup()
        {
            // Leave passes null where Enter passed the player, so listeners receive no player on
            // leave.
            Messages.Send(MessageID.Pickup.Leave, m_ActivePickup, null);

            m_ActivePickup = null;
        }

        private void OnDrawGizmos()
        {
            if (m_Player == null)
            {
                return;
            }

            Camera eyeCamera = m_Player.Camera;

            Gizmos.color = Color.red;
            // Draws a red arrow 3 units along the camera's forward direction; it appears only
            // after spawn, once m_Player is set.
            GizmoUtils.DrawArrowForGizmo(eyeCamera.transform.position, eyeCamera.transform.forward * 3.0f, 0.25f, 20.0f);
        }
    }
}
