/*
 * Sight sensor that checks each update whether the player is visible and turns changes into facts.
 * The visibility test runs through range, front half-space, horizontal view cone and raycast, in
 * that order. The first sighting sets Target and adds a shared visual fact. Losing sight adds a
 * shared lost fact with the last known position and clears Target. Hiding-place messages set
 * CanSeeHiddenTarget when a nearby target enters a spot that leaves it visible. Leaving a hiding
 * place invalidates a pending visual fact and resets targets.
 */
using Game.Gameplay.AI;
using UnityEngine;

namespace Game.Gameplay
{
    public class SensorEyes : SensorBase
    {
        /// <summary>
        /// Raycasts consider only these layers, so colliders on other layers neither block sight
        /// nor register as a hit.
        /// </summary>
        private readonly int m_LayerMask;
        private float m_MaxRange;
        /// <summary>
        /// Full width of the view cone in degrees; the check compares against half of it.
        /// </summary>
        private float m_MaxAngle;
        private Player m_PlayerTarget;
        private Transform m_SensorPosition;
        private IAIEntity m_AIEntity;
        private Agent m_Target;

        #region Constructor

        public SensorEyes(Agent agent, Transform sensorPosition) : base(agent)
        {
            this.m_SensorPosition = sensorPosition;
            this.m_LayerMask = LayerMask.GetMask("Default", "Player", "Interaction");

            this.m_AIEntity = agent as IAIEntity;
            AIConfig config = this.m_AIEntity.AIConfig;
            this.m_MaxRange = config.SightRange;
            this.m_MaxAngle = config.SightAngle;
        }

        #endregion

        #region Public properties

        public Agent Target
        {
            get
            {
                return this.m_Target;
            }

            set
            {
                this.m_Target = value;
            }
        }

        /// <summary>
        /// True once the current target was seen entering a hiding spot that leaves it visible;
        /// lets sight continue while that player is hidden.
        /// </summary>
        public bool CanSeeHiddenTarget { get; private set; }

        #endregion

        #region Public methods

        /// <summary>
        /// The argument lets a caller skip the hidden-and-still rule for this one test.
        /// </summary>
        public bool GetHasVisualTarget(bool seeHiddenTarget)
        {
            return this.CanSeeValidTarget(seeHiddenTarget);
        }

        #endregion

        #region Methods: Initialization

        protected override void OnInitialize()
        {
            base.OnInitialize();

            Messages.Subscribe(MessageID.HidingPlace.PlayerEnter, this, this.OnHidingPlacePlayerEnter);
            Messages.Subscribe(MessageID.HidingPlace.PlayerLeave, this, this.OnHidingPlacePlayerLeave);
        }

        protected override void OnDeinitialize()
        {
            base.OnDeinitialize();

            Messages.Unsubscribe(MessageID.HidingPlace.PlayerEnter, this, this.OnHidingPlacePlayerEnter);
            Messages.Unsubscribe(MessageID.HidingPlace.PlayerLeave, this, this.OnHidingPlacePlayerLeave);
        }

        #endregion

        #region Methods: Update

        protected override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);

            if (this.CanSeeValidTarget() == false)
            {
                this.TryReportTargetLost();
                return;
            }

            this.UpdateTarget();
        }

        protected override void OnClean()
        {
            base.OnClean();

            this.CanSeeHiddenTarget = false;
            this.Target = null;
        }

        #endregion

        #region Methods: Messages

        private void OnHidingPlacePlayerEnter(object sender, object data)
        {
            IHidingPlace hidingPlace = sender as IHidingPlace;

            // Hiding places that make the player invisible never set the flag.
            if (hidingPlace.IsInvisibleAfterEnter)
            {
                return;
            }

            Player hidingPlayer = hidingPlace.Player;

            if (this.Target != hidingPlayer)
            {
                return;
            }

            float distance = Vector3.Distance(this.Target.Position, this.Owner.Position);

            // Only a target within 6 units of the owner is followed into hiding.
            if (distance > 6f)
            {
                return;
            }

            this.CanSeeHiddenTarget = true;
        }

        private void OnHidingPlacePlayerLeave(object sender, object data)
        {
            this.CanSeeHiddenTarget = false;

            // Acts only when the entity's current target is of the agent kind.
            if (this.m_AIEntity.Targets.Target.Type != ETargetType.Agent)
            {
                return;
            }

            // Invalidating the newest uninspected visual fact and cleaning the targets and this
            // sensor means the next sighting adds a fresh visual fact.
            Fact fact = this.m_AIEntity.Facts.GetLastFactToInspect();
            if (fact == null)
            {
                return;
            }

            if (fact.Type != EFactType.TargetVisual)
            {
                return;
            }

            fact.IsValid = false;

            this.m_AIEntity.Targets.Clean();
            this.Clean();
        }

        #endregion

        private bool CanSeeValidTarget(bool seeHiddenTarget = false)
        {
            Player target = this.GetPlayerTarget();
            if (target == null)
            {
                return false;
            }

            if (target.IsGhostMode)
            {
                // Disable visual targeting when ghost mode is on.
                return false;
            }

            // A hidden player standing still is not seen unless the caller overrides this or the
            // owner watched them hide. A hidden player who moves is still tested.
            if (seeHiddenTarget == false && this.CanSeeHiddenTarget == false && target.IsHidden && target.IsMoving == false)
            {
                return false;
            }

            // Runs from the sensor transform to the player's target point; its length is the
            // distance used by the range check and the raycast.
            Vector3 dirToTarget = target.TargetPosition - this.m_SensorPosition.position;

            if (this.IsTargetInRange(dirToTarget) == false)
            {
                return false;
            }

            // A dot product below zero means more than 90 degrees from forward in 3D, which
            // rejects targets behind before the angle test.
            if (this.IsTargetBehind(dirToTarget) == true)
            {
                return false;
            }

            if (this.IsTargetInVisibleAngle(dirToTarget) == false)
            {
                return false;
            }

            if (this.IsInLineOfSight(dirToTarget) == false)
            {
                return false;
            }

            return true;
        }

        private bool IsTargetInRange(Vector3 dirToTarget) => dirToTarget.magnitude < this.m_MaxRange;

        private bool IsTargetBehind(Vector3 dirToTarget)
        {
            float dot = Vector3.Dot(this.m_SensorPosition.forward.normalized, dirToTarget.normalized);
            return dot < 0f;
        }

        private bool IsTargetInVisibleAngle(Vector3 dirToTarget)
        {
            // Both directions pass through To2D before the angle is measured. With SightAngle 90,
            // the target must be less than 45 degrees off forward.
            float angle = Vector3.Angle(this.m_SensorPosition.forward.normalized.To2D(), dirToTarget.normalized.To2D());
            return Mathf.Abs(angle) < this.m_MaxAngle * 0.5f;
        }

        private bool IsInLineOfSight(Vector3 dirToTarget)
        {
            // The ray is cast exactly the distance to the target and ignores triggers; hitting
            // nothing within that length counts as not visible.
            if (Physics.Raycast(this.m_SensorPosition.position, dirToTarget, out RaycastHit hit, dirToTarget.magnitude, this.m_LayerMask, QueryTriggerInteraction.Ignore) == false)
            {
                return false;
            }

            if (hit.collider.IsPlayer())
            {
                return true;
            }

            // A hiding place in the way still counts as sight when it holds a player.
            if (hit.collider.IsHidingPlace())
            {
                IHidingPlace hidingPlace = hit.collider.GetComponent<IHidingPlace>();

                if (hidingPlace != null && hidingPlace.Player != null)
                {
                    return true;
                }
            }

            return false;
        }

        #region Methods: Update Target

        private void UpdateTarget()
        {
            // Only the first frame of continuous sight adds a fact and may raise alert; later
            // frames return here until Target is cleared.
            if (this.Target != null)
            {
                return;
            }

            this.Target = this.GetPlayerTarget();

            Fact fact = this.m_AIEntity.Facts.GetEmptyFact();
            fact.Type = EFactType.TargetVisual;
            fact.Sender = this.m_AIEntity;
            fact.TargetVisual = this.Target;
            fact.MaxDistance = this.m_AIEntity.AIConfig.ReportTargetDistance;
            fact.Lifetime = this.m_AIEntity.AIConfig.VisualTargetLifetime;

            // The default sendToOthers shares the sighting with enemies within
            // ReportTargetDistance.
            this.m_AIEntity.Facts.AddFact(fact);

            if (this.Target.IsHidden == false)
            {
                // SetAlert is called only for a target that is not hidden.
                this.m_AIEntity.SetAlert(20f);
            }
        }

        private void TryReportTargetLost()
        {
            if (this.Target == null)
            {
                return;
            }

            // Watched while hiding: the target is kept and no lost fact is produced.
            if (this.Target.IsHidden && this.CanSeeHiddenTarget)
            {
                return;
            }

            // Hidden without being watched: the target is dropped without any lost fact being
            // reported.
            if (this.Target.IsHidden)
            {
                this.Target = null;
                return;
            }

            Fact fact = this.m_AIEntity.Facts.GetEmptyFact();
            fact.Type = EFactType.TargetLost;
            fact.Sender = this.m_AIEntity;
            fact.MaxDistance = this.m_AIEntity.AIConfig.ReportTargetDistance;
            fact.Lifetime = this.m_AIEntity.AIConfig.VisualTargetLifetime;
            // Records where the player stood when sight was lost, giving receivers a position to
            // check.
            fact.Position = this.Target.Position;
            fact.TargetVisual = this.Target;


            this.m_AIEntity.Facts.AddFact(fact);

            this.Target = null;
        }
        #endregion

        #region Get resources

        private Player GetPlayerTarget()
        {
            if (this.m_PlayerTarget == null)
            {
                // The player is cached once found; while the director has none, each call looks
                // again.
                this.m_PlayerTarget = this.Owner.GameplayDirector.Player != null ? this.Owner.GameplayDirector.Player : null;
            }

            return this.m_PlayerTarget;
        }

        #endregion
    }
}
