/*
 * Drives the player agent each frame from the mouse and the movement axes, and does nothing while
 * the game is not running or the player is paralyzed. Look runs before movement: outside an object
 * it yaws the body and pitches the player's camera holder, while inside an enterable object it
 * steers that object's camera holder relative to the angles captured on entry. Movement is held by
 * an object that cannot move, by a still hiding place while hidden, or by an active trap whose
 * victim is this player. Message handlers keep the trap and hiding-place fields current between
 * frames.
 */
using Game.Settings;
using UnityEngine;

namespace Game.Gameplay
{
    public class ComponentPlayerController : AgentComponent
    {
        //-----------------------------------------------------------------
        #region Constants
        //-----------------------------------------------------------------

        private const float MAX_PITCH = 80f;

        /// <summary>
        /// The state names are hashed once so that each Play call takes a ready hash.
        /// </summary>
        private static readonly int AttackMeleeState = Animator.StringToHash("AttackMelee");
        private static readonly int PickupHeavyObjectState = Animator.StringToHash("PickupHeavyObject");

        #endregion

        //-----------------------------------------------------------------
        #region Fields
        //-----------------------------------------------------------------

        private Player m_Player;
        /// <summary>
        /// Accumulated camera pitch in degrees, kept within plus or minus 80. It is kept here
        /// because reading it back from Euler angles would wrap, for example -10 reads as 350.
        /// </summary>
        private float m_Pitch;
        /// <summary>
        /// The object that the object look state belongs to. When GetInObject returns a different
        /// one, the offsets reset.
        /// </summary>
        private IEnterableObject m_LookObject;
        /// <summary>
        /// The object camera holder's rotation as captured on entry. Offsets are added to it each
        /// frame instead of piling up on the holder.
        /// </summary>
        private Vector3 m_ObjectBaseAngles;
        /// <summary>
        /// Pitch offset from the base angles, clamped to the object's vertical limits.
        /// </summary>
        private float m_ObjectPitch;
        private float m_ObjectYaw;
        /// <summary>
        /// Any trap's Triggered message sets this, not only a trap that caught this player, so
        /// UpdateMovement also checks the victim.
        /// </summary>
        private Trap m_Trap;
        /// <summary>
        /// Set by PlayerEnter and cleared by PlayerLeave.
        /// </summary>
        private IHidingPlace m_HidingPlace;

        #endregion

        //-----------------------------------------------------------------
        #region Public Methods
        //-----------------------------------------------------------------

        public void AttackMelee()
        {
            // A normalized time of 0 restarts the state from its beginning on layer 0, even when
            // it is already playing.
            Owner.Animator.Play(AttackMeleeState, 0, 0f);
        }

        public void PlayPickupHeavyObjectAnimation()
        {
            Owner.Animator.Play(PickupHeavyObjectState, 0, 0f);
        }

        // Levels the view: the body keeps its facing, the camera holder looks straight ahead.
        public void ResetRotation()
        {
            m_Pitch = 0f;
            // Only the player's own holder is reset; an entered object's holder keeps its
            // rotation.
            m_Player.CameraHolder.localRotation = Quaternion.identity;
        }

        #endregion

        //-----------------------------------------------------------------
        #region AgentComponent Implementation
        //-----------------------------------------------------------------

        protected override void OnInitialize(Agent agent)
        {
            base.OnInitialize(agent);
            // The rest of the class reads player state through this field, so the owner is
            // expected to be a Player.
            m_Player = agent as Player;
            Messages.Subscribe(MessageID.Trap.Triggered, this, OnTrapTriggered);
            Messages.Subscribe(MessageID.HidingPlace.PlayerEnter, this, OnHidingPlacePlayerEnter);
            Messages.Subscribe(MessageID.HidingPlace.PlayerLeave, this, OnHidingPlacePlayerLeave);
        }

        protected override void OnDeinitialize(Agent agent)
        {
            // These calls remove the same three handlers that OnInitialize subscribed, with the
            // same subscriber.
            Messages.Unsubscribe(MessageID.Trap.Triggered, this, OnTrapTriggered);
            Messages.Unsubscribe(MessageID.HidingPlace.PlayerEnter, this, OnHidingPlacePlayerEnter);
            Messages.Unsubscribe(MessageID.HidingPlace.PlayerLeave, this, OnHidingPlacePlayerLeave);
            base.OnDeinitialize(agent);
        }

        protected override void OnSpawn(Agent agent)
        {
            base.OnSpawn(agent);
            ResetRotation();
        }

        protected override void OnRespawned(Agent agent)
        {
            base.OnRespawned(agent);
            ResetRotation();
            // Dropping the trap on respawn keeps a trap from the previous life from holding the
            // player.
            m_Trap = null;
        }

        protected override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);

            // Both guards skip look and movement entirely, so no input is read or applied.
            if (!m_Player.GameplayDirector.IsGameRunning)
            {
                return;
            }
            if (m_Player.IsParalyzed)
            {
                return;
            }

            // Look runs first, so the motion below uses the body yaw just set this frame.
            UpdateLook();
            UpdateMovement(deltaTime);
        }

        #endregion

        //-----------------------------------------------------------------
        #region Internal Implementation
        //-----------------------------------------------------------------

        private void UpdateLook()
        {
            float sensitivity = m_Player.GameplayDirector.LookSensitivity;
            float yaw = Input.GetAxis("Mouse X") * sensitivity;
            // Negated because a positive X rotation tilts the view down, so moving the mouse up
            // must lower the pitch.
            float pitch = -Input.GetAxis("Mouse Y") * sensitivity;

            IEnterableObject inObject = GetInObject();
            if (inObject != m_LookObject)
            {
                m_LookObject = inObject;
                m_ObjectPitch = 0f;
                m_ObjectYaw = 0f;
                if (inObject != null)
                {
                    // Base angles are read only when the object changes, so later frames offset
                    // from the entry pose.
                    m_ObjectBaseAngles = inObject.CameraHolder.localRotation.eulerAngles;
                }
            }

            if (inObject == null)
            {
                TurnBody(yaw);
                // For example, a pitch of 78 plus 5 clamps to 80.
                m_Pitch = Mathf.Clamp(m_Pitch + pitch, -MAX_PITCH, MAX_PITCH);
                m_Player.CameraHolder.localRotation = Quaternion.Euler(m_Pitch, 0f, 0f);
                return;
            }

            // Inside an object the camera sits on the object's holder: pitch within its limits;
            // yaw turns the body if the object moves with the player, else the holder.
            if (inObject.CanMove)
            {
                TurnBody(yaw);
            }
            else
            {
                // The body stays put and only the holder's yaw offset grows.
                m_ObjectYaw += yaw;
            }
            FloatRange limits = inObject.VerticalLookMax;
            // For example, with limits of -30 to 45, an offset of 40 plus 10 clamps to 45.
            m_ObjectPitch = Mathf.Clamp(m_ObjectPitch + pitch, limits.Min, limits.Max);
            // The rotation is rebuilt from the base every frame, so rounding errors do not pile
            // up.
            inObject.CameraHolder.localRotation = Quaternion.Euler(m_ObjectBaseAngles.x + m_ObjectPitch, m_ObjectBaseAngles.y + m_ObjectYaw, m_ObjectBaseAngles.z);
        }

        // Unity sends OnControllerColliderHit to the controller's own object only: pass it on to the pushable item run into.
        private void OnControllerColliderHit(ControllerColliderHit hit)
        {
            PushableItem item = hit.gameObject.GetComponent<PushableItem>();
            if (item != null)
            {
                item.OnControllerColliderHit(hit);
            }
        }

        private void OnTrapTriggered(object sender, object data)
        {
            m_Trap = sender as Trap;
        }

        private void OnHidingPlacePlayerEnter(object sender, object data)
        {
            m_HidingPlace = sender as IHidingPlace;
        }

        private void OnHidingPlacePlayerLeave(object sender, object data)
        {
            m_HidingPlace = null;
        }

        // The player is inside an object only while the object says so.
        private IEnterableObject GetInObject()
        {
            IEnterableObject inObject = m_Player.InObject;
            // A set InObject whose IsPlayerInside is false counts as being outside.
            return inObject != null && inObject.IsPlayerInside ? inObject : null;
        }

        private void TurnBody(float yaw)
        {
            // No yaw means the rotation is not rewritten. Otherwise it is rebuilt from yaw alone,
            // which zeroes any pitch or roll on the body.
            if (yaw == 0f)
            {
                return;
            }
            float bodyYaw = transform.rotation.eulerAngles.y + yaw;
            transform.rotation = Quaternion.Euler(0f, bodyYaw, 0f);
        }

        private void UpdateMovement(float deltaTime)
        {
            IEnterableObject inObject = GetInObject();
            // An object that can move lets the player walk as usual while inside it.
            if (inObject != null && !inObject.CanMove)
            {
                return;
            }
            // A hiding place the player cannot move in (an area spot) holds him while he hides there.
            if (m_HidingPlace != null && !m_HidingPlace.CanMove && m_Player.IsHidden)
            {
                return;
            }
            // A trap that caught the player holds him until it is gone (escaped with HUDTrapEscapeControl, or expired).
            if (m_Trap != null && m_Trap.IsActive && m_Trap.Victim == m_Player)
            {
                return;
            }

            Vector3 input = new Vector3(Input.GetAxis("Horizontal"), 0f, Input.GetAxis("Vertical"));
            // Capping keeps diagonals from being faster: (1, 0, 1) has a magnitude of 1.414 and
            // becomes about (0.707, 0, 0.707). Analog input below 1 keeps its size.
            if (input.magnitude > 1f)
            {
                input = input.normalized;
            }

            PlayerSettings settings = m_Player.GameplayDirector.GameSettings.Player;
            float speed = m_Player.IsCrouching ? settings.CrouchSpeed : settings.WalkSpeed;
            // The attribute is a fraction added to 1. For example, a WalkSpeed of 3 with a
            // MovementSpeed of 0.2 gives 3.6 units per second.
            speed *= 1f + m_Player.Attributes.MovementSpeed.Value;

            // Input is turned into the body's facing. The motion has no vertical part, so this
            // code applies no gravity.
            Vector3 motion = transform.rotation * input * (speed * deltaTime);
            m_Player.CharacterController.Move(motion);
        }

        #endregion
    }
}
