using UnityEngine;

namespace Game.Gameplay.AI
{
    // A state of the enemy AI. AIStateMachine keeps the current state while it is valid,
    // then picks the last valid state of its list; so a state is invalid as soon as something
    // more urgent (listed after it) is going on.
    public abstract class AIState
    {
        /// <summary>
        /// Compared against GetDistance, which goes through To2D before measuring.
        /// </summary>
        protected const float ARRIVAL_DISTANCE = 0.5f;

        /// <summary>
        /// Position at the last Update, used to derive the Animator's Speed; each state keeps its
        /// own copy.
        /// </summary>
        private Vector3 m_LastPosition;

        public AIState(IAIEntity aiEntity)
        {
            this.AIEntity = aiEntity;
        }

        public abstract bool IsValid { get; }

        // Value of the Animator's State parameter while this state runs.
        protected abstract int AnimState { get; }

        protected IAIEntity AIEntity { get; private set; }
        protected Agent Owner => this.AIEntity.Owner;
        protected AIConfig Config => this.AIEntity.AIConfig;
        protected Target Target => this.AIEntity.Targets.Target;
        protected SensorEyes Eyes => this.AIEntity.Sensors.Eyes;
        protected SensorWaypoints Waypoints => this.AIEntity.Sensors.Waypoints;
        /// <summary>
        /// The owner must be an Enemy: the cast throws for any other Agent.
        /// </summary>
        protected bool IsAlert => ((Enemy)this.Owner).IsAlert;

        #region Conditions

        // The robot cannot walk: its NavMeshAgent is switched off.
        protected bool IsDisabled => this.Owner.NavMeshAgent.enabled == false;

        // A decoy holds the robot.
        protected bool IsCharmed => this.AIEntity.Blackboard.IsCharmed && this.AIEntity.Blackboard.Decoy != null;

        // The target agent is in view and not protected by a hiding place.
        protected bool IsChasing
        {
            get
            {
                Target target = this.Target;
                if (target.Type != ETargetType.Agent || target.Agent == null)
                {
                    return false;
                }
                // A hidden agent still counts as chased when the eyes can see hidden targets.
                return target.Agent.IsHidden == false || this.Eyes.CanSeeHiddenTarget;
            }
        }

        // The chased player is within reach and in sight.
        protected bool CanCatch
        {
            get
            {
                if (this.IsChasing == false)
                {
                    return false;
                }
                Player player = this.Target.Agent as Player;
                if (player == null || player.IsParalyzed)
                {
                    return false;
                }
                // The chase can rest on a Target these eyes do not see; a catch needs the eyes'
                // own target to be this very player.
                if (this.Eyes.Target != player)
                {
                    return false;
                }
                return this.GetDistance(player.Position) <= this.Config.CatchRange;
            }
        }

        // Something to make sure of first: a hidden agent seen moving, or a noise heard while calm.
        protected bool IsSuspicious
        {
            get
            {
                Target target = this.Target;
                if (target.Type == ETargetType.Agent)
                {
                    // An agent target that is not chased is a hidden agent not seen through.
                    return this.IsChasing == false;
                }
                // IsSuspicious and HasSearchTarget split Object targets by IsAlert, so exactly one
                // of them holds for a noise.
                return target.Type == ETargetType.Object && this.IsAlert == false;
            }
        }

        // A place to search: where the agent was lost, or a noise heard while alert.
        protected bool HasSearchTarget
        {
            get
            {
                Target target = this.Target;
                if (target.Type == ETargetType.Position)
                {
                    return true;
                }
                return target.Type == ETargetType.Object && this.IsAlert;
            }
        }

        // Nothing to react to.
        protected bool IsCalm => this.IsDisabled == false && this.IsCharmed == false && this.Target.Type == ETargetType.None;

        #endregion

        #region Public methods

        public virtual void EnterState()
        {
            // Resets the reference so the first Update's speed covers only movement made while in
            // this state, not a stale position.
            this.m_LastPosition = this.Owner.Position;

            AnimParamMap map = this.Config.AnimMapping;
            if (this.Owner.Animator != null && map != null)
            {
                this.Owner.Animator.SetInteger(map.State, this.AnimState);
            }
        }

        public virtual void ExitState()
        {
        }

        public virtual void Update(float deltaTime)
        {
            // Overrides must call base.Update, or the Speed parameter stops being fed.
            this.UpdateAnimation(deltaTime);
        }

        public virtual void Clean()
        {
        }

        #endregion

        #region Helpers

        protected float GetDistance(Vector3 position)
        {
            return (position - this.Owner.Position).To2D().magnitude;
        }

        protected void MoveTo(Vector3 position)
        {
            this.Owner.NavMeshAgent.SetDestination(position);
        }

        protected void Stop()
        {
            this.Owner.NavMeshAgent.ResetPath();
        }

        // Turns the robot toward the direction; true when it faces it.
        protected bool RotateTowards(Vector3 direction, float degreesPerSecond, float deltaTime)
        {
            direction = direction.To2D();
            // A near-zero direction counts as already faced and keeps LookRotation from getting a
            // zero vector.
            if (direction.magnitude < 0.001f)
            {
                return true;
            }

            Transform transform = this.Owner.transform;
            Quaternion rotation = Quaternion.LookRotation(direction);
            // The turn per call is capped at degreesPerSecond * deltaTime: 180 deg/s at 0.02 s
            // turns at most 3.6 degrees.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, rotation, degreesPerSecond * deltaTime);

            // Within 1 degree counts as facing.
            return Quaternion.Angle(transform.rotation, rotation) < 1f;
        }

        protected Vector3 GetRandomDirection()
        {
            // Random yaw only, so the result is a horizontal unit vector.
            return Quaternion.Euler(0f, Random.Range(0f, 360f), 0f) * Vector3.forward;
        }

        protected void ShowEmote(string emoteID)
        {
            if (emoteID.IsNullOrEmpty())
            {
                return;
            }
            this.Owner.Emotes.ShowEmote(emoteID);
        }

        protected void HideEmote()
        {
            this.Owner.Emotes.HideEmote();
        }

        protected void PlaySound(Sounds sounds)
        {
            if (sounds == null || this.Owner.Audio == null)
            {
                return;
            }

            AudioClip clip = sounds.Clips.GetRandomElement();
            if (clip == null)
            {
                return;
            }
            this.Owner.Audio.PlayOneShot(clip);
        }

        private void UpdateAnimation(float deltaTime)
        {
            Vector3 position = this.Owner.Position;
            // Full 3D displacement over the frame: 0.05 m in 0.02 s gives 2.5 m/s. A zero
            // deltaTime gives 0 instead of dividing by zero.
            float speed = deltaTime > 0 ? (position - this.m_LastPosition).magnitude / deltaTime : 0f;
            // Stored even without an Animator so the next frame still measures a single frame's
            // movement.
            this.m_LastPosition = position;

            AnimParamMap map = this.Config.AnimMapping;
            if (this.Owner.Animator == null || map == null)
            {
                return;
            }
            this.Owner.Animator.SetFloat(map.Speed, speed);
        }

        #endregion
    }
}
