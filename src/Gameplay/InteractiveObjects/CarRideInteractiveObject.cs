/*
 * A ride that moves through three states on repeated interaction. The first use only starts it,
 * together with the base class's timed animation. The second seats the player by moving the camera
 * to the holder and entering the object, and a third exits. When the base countdown ends,
 * OnDeactivated ejects a seated player and returns to Inactive. Exit falls back to Active, so the
 * player can board again while the ride runs.
 */
using UnityEngine;

namespace Game.Gameplay
{
    using RPG;

    public class CarRideInteractiveObject : AnimatedInteractiveObject, IEnterableObject
    {
        
        #region INSPECTOR FIELDS

        [Header("Car Ride")]
        [SerializeField] private Transform m_CameraHolder;
        [SerializeField] private FloatRange m_VerticalLookMax;
        [SerializeField] [Range(60, 120)] private float m_FOV = 60;

        #endregion

        private EState m_State;

        protected override void OnInteraction(Agent agent)
        {
            base.OnInteraction(agent);
            var player = agent as Player;

            if (m_State == EState.Inactive)
            {
                m_State = EState.Active;
                return;
            }

            if (m_State == EState.Active)
            {
                m_State = EState.Inside;

                player.SetCameraParent(m_CameraHolder, m_FOV);
                player.EnterObject(this);

                return;
            }

            // Only the Inside state reaches here.
            Exit(player);
        }

        protected override void OnDeactivated()
        {
            base.OnDeactivated();

            // Exit first sets Active, which is then overwritten with Inactive.
            if (m_State == EState.Inside)
                Exit(GameplayDirector.Player);

            m_State = EState.Inactive;
        }

        #region IEnterableObject

        bool IEnterableObject.IsPlayerInside
        {
            get { return m_State == EState.Inside; }
        }

        bool IEnterableObject.CanMove
        {
            // The player cannot walk while seated.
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
            Exit(player);
        }

        #endregion

        private void Exit(Player player)
        {
            player.ReturnCamera();
            player.ExitObject(this);

            m_State = EState.Active;

            // Sent after the player has left, with the player as the extra argument.
            Messages.Send(MessageID.InteractiveObject.Leave, this, player);
        }

        #region NESTED TYPES

        private enum EState
        {
            Inactive,
            Active,
            Inside
        }

        #endregion
    }
}
