/*
 * An animated hiding spot. The first interaction moves the player's camera to m_CameraHolder,
 * sends PlayerEnter and passes this object to the player's UseHidingPlace. A later interaction, or
 * Exit through IEnterableObject, calls the player's LeaveHidingPlace instead. Leave restores the
 * camera, turns the player to the holder's facing, resets the holder's world rotation and sends
 * both leave messages. A child HidingMark, if present, is shown while the player is outside and
 * within m_MarkDistance.
 */
using UnityEngine;

namespace Game.Gameplay
{
    using RPG;

    public class HidingInteractiveObject : AnimatedInteractiveObject, IEnterableObject, IHidingPlace
    {
        #region INSPECTOR FIELDS

        [Header("Hiding Object")]
        [SerializeField] private Transform m_CameraHolder;
        [SerializeField] private FloatRange m_VerticalLookMax;

        #endregion

        private Player m_Player;
        private bool m_IsPlayerInside;
        /// <summary>
        /// World rotation of the holder at initialization, put back on Leave.
        /// </summary>
        private Quaternion m_OriginalRotation;

        private HidingMark m_Mark;

        #region INSPECTOR FIELDS

        [Header("Mark")]
        [SerializeField] private float m_MarkDistance = 10;

        #endregion

        protected override void OnInitialized()
        {
            base.OnInitialized();
            m_OriginalRotation = m_CameraHolder.rotation;

            m_Mark = GetComponentInChildren<HidingMark>();

            if (m_Mark != null)
                m_Mark.Initialize();
        }

        protected override void OnInteraction(Agent agent)
        {
            base.OnInteraction(agent);

            // m_Player doubles as the occupancy flag and is cleared only in Leave.
            if (m_Player == null)
            {
                m_Player = agent as Player;

                m_Player.SetCameraParent(m_CameraHolder, 0);
                Use();
                m_Player.UseHidingPlace(this);

                m_IsPlayerInside = true;
                return;
            }

            m_Player.LeaveHidingPlace(this);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            if (m_Mark == null)
                return;

            if (GameplayDirector == null)
                return;

            // Inside always hides the mark, whatever the distance.
            if (m_IsPlayerInside)
            {
                m_Mark.Hide();
                return;
            }

            var distance = (GameplayDirector.Player.Position - Position).magnitude;

            // For example, with the default 10 the mark shows at distance 9 and hides at 11;
            // HidingMark ignores repeated calls.
            if (distance > m_MarkDistance)
            {
                m_Mark.Hide();
                return;
            }

            m_Mark.Show();
        }

        #region IEnterableObject

        bool IEnterableObject.IsPlayerInside
        {
            get { return m_IsPlayerInside; }
        }

        bool IEnterableObject.CanMove
        {
            get { return false; }
        }

        Transform IEnterableObject.Transform
        {
            get { return transform; }
        }

        Transform IEnterableObject.CameraHolder
        {
            get { return m_CameraHolder; }
        }

        FloatRange IEnterableObject.VerticalLookMax
        {
            get { return m_VerticalLookMax; }
        }

        void IEnterableObject.Exit(Player player)
        {
            player.LeaveHidingPlace(this);
        }

        #endregion

        #region IHidingPlace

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
            get { return m_Player; }
        }

        bool IHidingPlace.IsInvisibleAfterEnter
        {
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

        private void Use()
        {
            Messages.Send(MessageID.HidingPlace.PlayerEnter, this);
        }

        private void Leave()
        {
            // A local copy, because m_Player is cleared before the leave messages that still need
            // the player.
            var player = m_Player;

            player.ReturnCamera();
            // The player takes the holder's current facing before the holder is reset, so they
            // keep looking where they looked while hidden.
            player.transform.forward = m_CameraHolder.forward;
            m_Player = null;

            m_CameraHolder.rotation = m_OriginalRotation;
            m_IsPlayerInside = false;

            Messages.Send(MessageID.HidingPlace.PlayerLeave, this);
            Messages.Send(MessageID.InteractiveObject.Leave, this, player);
        }
    }
}
