/*
 * A portable box the player can climb into and carry around. Entering its trigger area records the
 * director's player and sends an area message. Use then parents the box under the player and
 * switches to the carried model, and Leave puts it back under its original parent with the placed
 * model. After leaving, collision between the player and the box's solid collider stays ignored
 * until the player is clear of it. While nobody is inside, a highlight effect is rechecked every
 * half second and shown when the player is in range and facing the box.
 */
using UnityEngine;

namespace Game.Gameplay
{
    using RPG;

    public class HidingBox : BaseBehaviour, IGameplayObject, IHidingPlace, IEnterableObject
    {
        /// <summary>
        /// Countdown to the next highlight check. It starts at 0, so the first update checks at
        /// once.
        /// </summary>
        private float m_EffectCheckTimer;
        private const float EFFECT_CHECK_TIME = 0.5f;
        /// <summary>
        /// Parent captured in Initialize; Leave restores it after the box has been carried.
        /// </summary>
        private Transform m_ParentOrg;
        /// <summary>
        /// The first non-trigger BoxCollider. Its size.x sets the release distance for ignored
        /// player collision, and it is null if every BoxCollider is a trigger.
        /// </summary>
        private BoxCollider m_PhysicsCollider;

        #region INSPECTOR_FIELDS

        [SerializeField] private Transform m_CameraHolder;
        [SerializeField] private GameObject m_UsingState;
        [SerializeField] private GameObject m_PlacedState;
        [SerializeField] private FloatRange m_VerticalLookMax;
        [SerializeField] private AudioClip m_Sound;
        /// <summary>
        /// Zero or less turns the highlight check off.
        /// </summary>
        [SerializeField] private float m_EffectRange = 20;
        [SerializeField] private GameplayEffectData m_HighlightEffect;
        [SerializeField] [Range(30, 120)] private float m_FOV = 60;

        #endregion

        private Animator m_Animator;
        private readonly int m_SpeedParamID = Animator.StringToHash("Speed");
        private readonly int m_IdleParamID = Animator.StringToHash("Idle");
        private bool m_IsPlayerInside;
        /// <summary>
        /// Set by Leave and cleared by OnUpdate once the player has moved clear of the box.
        /// </summary>
        private bool m_IsPlayerCollisionIgnored;
        private int m_LayerMask;

        private GameplayEffect m_RunningEffect;

        public GameplayDirector GameplayDirector { get; private set; }
        public Player Player { get; private set; }

        public float FOV
        {
            get { return m_FOV; }
        }

        #region IHidingPlace

        bool IGameplayObject.IsInitialized
        {
            get { return GameplayDirector != null; }
        }

        GameplayDirector IGameplayObject.GameplayDirector
        {
            get { return GameplayDirector; }
        }

        void IGameplayObject.Deinitialize()
        {
        }

        void IGameplayObject.Initialize(GameplayDirector director)
        {
            m_LayerMask = LayerMask.GetMask("Player", "Enemy", "Default", "Interactive");

            GameplayDirector = director;
            m_ParentOrg = transform.parent;
            m_Animator = GetComponent<Animator>();

            // Trigger colliders only detect the player entering the area, so they are skipped;
            // only the first solid one is kept.
            var colliders = GetComponents<BoxCollider>();

            foreach (var col in colliders)
            {
                if (col.isTrigger)
                    continue;

                m_PhysicsCollider = col;
                break;
            }

            // Shows the placed model without touching the Animator's Idle flag, which
            // SetPlacedState would also clear.
            SetModelState(false);
        }

        void IGameplayObject.Reset()
        {
            SetPlacedState();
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
            get { return true; }
        }

        bool IHidingPlace.CanMove
        {
            get { return true; }
        }

        bool IHidingPlace.CanUse
        {
            // Player is only set while the player stands in the trigger area, so use is offered
            // only there and not while crouching.
            get { return Player != null && !Player.IsCrouching; }
        }

        #endregion

        #region IEnterableObject

        bool IEnterableObject.IsPlayerInside
        {
            get { return m_IsPlayerInside; }
        }

        bool IEnterableObject.CanMove
        {
            get { return true; }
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
            Leave();
        }

        #endregion

        #region PUBLIC_METHODS

        public void Use()
        {
            // Both Use and Leave refuse while the player crouches, matching CanUse.
            if (Player.IsCrouching)
                return;

            // Clearing the flag stops OnUpdate's distance check; the pair of colliders is left as
            // it was.
            m_IsPlayerCollisionIgnored = false;
            m_IsPlayerInside = true;

            Player.SetCameraParent(m_CameraHolder, m_FOV);

            // Parenting keeps the world pose, then the box takes the player's facing and sits half
            // the controller height below the player's pivot. For example, a height of 2 puts it 1
            // unit down.
            transform.SetParent(Player.transform, true);
            transform.forward = Player.Forward;

            var halfHeight = Player.CharacterController.height * 0.5f;
            transform.localPosition = new Vector3(0, -halfHeight, 0);

            SetUsingState();

            GameplayDirector.Scene.Frontend.AudioSource.PlayOneShot(m_Sound);

            Messages.Send(MessageID.HidingPlace.PlayerEnter, this);
        }

        public void Leave()
        {
            if (Player.IsCrouching)
                return;

            m_IsPlayerInside = false;

            // Camera and parent are restored before PlayerLeave is sent, so listeners see the box
            // already placed back.
            Player.ReturnCamera();

            transform.SetParent(m_ParentOrg);

            Messages.Send(MessageID.HidingPlace.PlayerLeave, this);

            SetPlacedState();

            // The box is dropped where the player stands, so collision is ignored until OnUpdate
            // finds the player far enough away.
            IgnorePlayerCollision(true);
        }

        #endregion

        private void OnTriggerEnter(Collider other)
        {
            if (!other.IsPlayer())
                return;

            // Player is cached before the crouch check, so a crouching player still becomes
            // Player, but no AreaEnter is sent.
            Player = GameplayDirector.Player;

            if (Player.IsCrouching)
                return;

            Messages.Send(MessageID.HidingPlace.AreaEnter, this);
        }

        private void OnTriggerExit(Collider other)
        {
            if (!other.IsPlayer())
                return;

            Messages.Send(MessageID.HidingPlace.AreaLeave, this);

            Player = null;
        }

        private void LateUpdate()
        {
            if (m_IsPlayerInside == false)
                return;

            // Drives the carried animation from the player's real speed each frame while inside.
            m_Animator.SetFloat(m_SpeedParamID, Player.CharacterController.velocity.magnitude);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            UpdateHighlightEffect();

            if (!m_IsPlayerCollisionIgnored)
                return;

            var player = GameplayDirector.Player;
            var distance = Vector3.Distance(player.Position, Position);
            // Release distance is the box width plus the controller radius plus a small margin.
            // For example, size.x 1 and radius 0.5 give 1.6.
            var minDistance = m_PhysicsCollider.size.x + player.CharacterController.radius + 0.1f;

            if (distance < minDistance)
                return;

            IgnorePlayerCollision(false);
        }

        private void SetUsingState()
        {
            SetModelState(true);
            m_Animator.SetBool(m_IdleParamID, true);
        }

        private void SetPlacedState()
        {
            m_Animator.SetBool(m_IdleParamID, false);
            SetModelState(false);
        }

        private void SetModelState(bool isPlayerInside)
        {
            // visibleInside is always true, so the using model is shown exactly when the player is
            // inside and the placed model otherwise.
            var visibleInside = true;

            m_PlacedState.SetActive(!isPlayerInside);
            m_UsingState.SetActive(isPlayerInside == visibleInside);
        }

        private void IgnorePlayerCollision(bool ignore)
        {
            // Uses the director's player rather than Player, since trigger exit may already have
            // cleared Player.
            Physics.IgnoreCollision(GameplayDirector.Player.Collider, m_PhysicsCollider, ignore);
            m_IsPlayerCollisionIgnored = ignore;
        }

        #region Highlight Effect

        private void UpdateHighlightEffect()
        {
            if (GameplayDirector == null)
                return;

            if (m_HighlightEffect.Effect == null)
                return;

            // Being inside takes priority over the timer, so the effect stops on the very next
            // update.
            if (m_IsPlayerInside)
            {
                StopEffect();
                return;
            }

            m_EffectCheckTimer -= Time.deltaTime;

            if (m_EffectCheckTimer > 0)
                return;

            m_EffectCheckTimer = EFFECT_CHECK_TIME;

            if (m_EffectRange <= 0)
                return;

            var player = GameplayDirector.Player;

            var toPosition = Position - player.Position;
            var distance = toPosition.magnitude;

            if (distance > m_EffectRange)
            {
                StopEffect();
                return;
            }

            // A negative dot means the box is behind the player. Straight ahead gives 1, and
            // directly to the side gives 0, which still highlights.
            var dot = Vector3.Dot(player.Forward.normalized, toPosition.normalized);

            if (dot < 0)
            {
                StopEffect();
                return;
            }

            StartEffect();
        }

        private void StartEffect()
        {
            // Keeps a single effect instance from the manager while the player keeps looking.
            if (m_RunningEffect != null)
                return;

            m_RunningEffect = GameplayDirector.EffectManager.GetEffect(m_HighlightEffect.Effect);

            // An optional anchor transform overrides the box's own position for the effect.
            var position = m_HighlightEffect.Position == null
                ? Position
                : m_HighlightEffect.Position.position;

            m_RunningEffect.Activate(position);
        }

        private void StopEffect()
        {
            if (m_RunningEffect == null)
                return;

            m_RunningEffect.Deactivate();
            m_RunningEffect = null;
        }

        #endregion
    }
}
