/*
 * A fixed hiding spot the player cannot move in. Its trigger collider records the director's
 * player on entry and sends area messages. Use and Leave only announce entering and leaving, and
 * Leave also restores the camera holder's local rotation captured in Initialize. Initialize stores
 * the director and that rotation, so it must run before any trigger or Leave call. In the editor,
 * the first trigger BoxCollider is drawn as a translucent green box.
 */
using UnityEngine;

namespace Game.Gameplay
{
    [RequireComponent(typeof(BoxCollider))]
    public class HidingPlace : BaseBehaviour, IGameplayObject, IHidingPlace
    {
        #region INSPECTOR_FIELDS

        [SerializeField] private Transform m_CameraHolder;

        #endregion

        private GameplayDirector m_Director;
        /// <summary>
        /// Captured once, so any turning of the holder while hidden is undone on Leave.
        /// </summary>
        private Quaternion m_CameraHolderRotation;
        private bool m_IsInitialized;

        public Transform CameraHolder
        {
            get { return m_CameraHolder; }
        }

        public Player Player { get; private set; }

        #region IGameplayObject

        bool IGameplayObject.IsInitialized
        {
            get { return m_IsInitialized; }
        }

        GameplayDirector IGameplayObject.GameplayDirector
        {
            get { return m_Director; }
        }

        void IGameplayObject.Initialize(GameplayDirector director)
        {
            m_Director = director;
            m_CameraHolderRotation = m_CameraHolder.localRotation;
            m_IsInitialized = true;
        }

        void IGameplayObject.Deinitialize()
        {
        }

        void IGameplayObject.Reset()
        {
        }

        void IHidingPlace.Use()
        {
            Use();
        }

        void IHidingPlace.Leave()
        {
            Leave();
        }

        Player IHidingPlace.Player
        {
            get { return Player; }
        }


        bool IHidingPlace.IsInvisibleAfterEnter
        {
            // Unlike HidingBox, the player stays visible here and cannot move.
            get { return false; }
        }

        bool IHidingPlace.CanMove
        {
            get { return false; }
        }

        bool IHidingPlace.CanUse
        {
            get { return true; }
        }

        #endregion

        public void Use()
        {
            Messages.Send(MessageID.HidingPlace.PlayerEnter, this);
        }

        public void Leave()
        {
            Messages.Send(MessageID.HidingPlace.PlayerLeave, this);
            m_CameraHolder.localRotation = m_CameraHolderRotation;
        }

        private void OnTriggerEnter(Collider other)
        {
            // Matches by tag rather than the IsPlayer check used by HidingBox.
            if (!other.CompareTag("Player"))
                return;

            // Uses the director's player, not the collider that entered.
            Player = m_Director.Player;
            Messages.Send(MessageID.HidingPlace.AreaEnter, this);
        }

        private void OnTriggerExit(Collider other)
        {
            if (!other.CompareTag("Player"))
                return;

            Messages.Send(MessageID.HidingPlace.AreaLeave, this);
            Player = null;
        }

        private void OnDrawGizmos()
        {
            var colliders = GetComponents<BoxCollider>();

            BoxCollider triggerCollider = null;

            // Only the first trigger collider is drawn; solid colliders are skipped.
            for (var i = 0; i < colliders.SafeLength(); i++)
            {
                if (!colliders[i].isTrigger)
                    continue;

                triggerCollider = colliders[i];
                break;
            }

            if (triggerCollider == null)
                return;

            Gizmos.color = new Color(0, 255, 0, 0.25f);
            // Drawing in the transform's space lets the collider's local center and size be used
            // as they are.
            var matrix = Matrix4x4.TRS(transform.position, transform.rotation, transform.lossyScale);
            Gizmos.matrix = matrix;
            Gizmos.DrawCube(triggerCollider.center, triggerCollider.size);
        }
    }
}
