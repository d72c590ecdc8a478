/*
 * Item that is spawned at a spawn point and taken by an agent. Initialize, called directly with
 * settings or through a wish, stores the settings, reads the effect range from game settings and
 * finds the animator. Spawn then places the item, stores the director and initializes any gameplay
 * component. While untaken, each update checks five times a second whether the player is in range
 * and facing it, and starts or stops the spawn point's effect. Take succeeds once, and with a
 * deactivation delay the item animates and plays an effect before hiding itself.
 */
using UnityEngine;
using Game.Settings;
using Game.Attributes;
using Game.RPG;

namespace Game.Gameplay
{
    public class Pickup : BaseBehaviour, IHintItem
    {
        /// <summary>
        /// Seconds between range and facing checks for the spawn point effect.
        /// </summary>
        private const float EFFECT_CHECK_TIME = 0.2f;

        [SerializeField]
        private float m_DeactivationDelay;

        [SerializeField]
        private Sprite m_FailedIcon;

        [LocalizeID]
        [SerializeField]
        private int m_FailedTextID;

        [Header("Effect")]
        [SerializeField]
        private GameplayEffect m_EffectPrefab;

        [SerializeField]
        private Vector3 m_EffectOffset;

        [Header("Sounds")]
        [SerializeField]
        private AudioClip m_PickupSound;

        private float m_EffectRange;

        private GameplayEffect m_RunningEffect;

        private float m_EffectCheckTimer;

        private float m_DeactivationTime;

        private Animator m_Animator;

        private bool m_IsFinished;

        public Game.Settings.ItemSettings Settings { get; private set; }

        public Wish Wish { get; private set; }

        public Sprite FailedIcon => m_FailedIcon;

        public IItemSpawnPoint SpawnPoint { get; private set; }

        public GameplayDirector GameplayDirector { get; private set; }

        protected GameplayEffect EffectPrefab => m_EffectPrefab;

        protected virtual void OnInitialized(ItemSettings settings)
        {

        }

        protected virtual void OnSpawned(IItemSpawnPoint spawnPoint)
        {
        }

        protected virtual bool OnCanTake()
        {
            return true;
        }

        /// <summary>
        /// A delay of zero or less hides the item at once. Otherwise UpdateDeactivation hides it
        /// once the delay has counted down.
        /// </summary>
        protected virtual void OnTake(Agent owner)
        {
            if (m_DeactivationDelay <= 0f)
            {
                SetActive(false);
            }
            else
            {
                m_DeactivationTime = m_DeactivationDelay;
                ActivateAnimation();
                ActivateEffect(Position);
            }
        }

        public void Initialize(ItemSettings settings)
        {
            Debug.Log("====> Pickup.Initialize");
            this.Settings = settings;
            // If this range is zero or less, UpdateEffect never starts the spawn point effect.
            m_EffectRange = SettingsManager.Instance.GameSettings.Pickups.EffectRange;
            m_Animator = GetComponent<Animator>();
            OnInitialized(settings);
        }

        /// <summary>
        /// Keeps the wish and initializes from the item it names.
        /// </summary>
        public void Initialize(Wish wish)
        {
            this.Wish = wish;
            Initialize(wish.Item);
        }

        /// <summary>
        /// Must follow Initialize. Until Spawn sets SpawnPoint and the director, UpdateEffect does
        /// nothing.
        /// </summary>
        public void Spawn(IItemSpawnPoint spawnPoint, GameplayDirector director)
        {
            this.SpawnPoint = spawnPoint;
            Position = spawnPoint.Position;
            this.GameplayDirector = director;
            m_EffectCheckTimer = EFFECT_CHECK_TIME;
            var component = GetComponent<IGameplayComponent>();
            if (component != null)
            {
                component.Initialize(director);
            }
            OnSpawned(spawnPoint);
        }

        /// <summary>
        /// Returns false with no side effects when the item is already taken or a subclass refuses
        /// it. On success it runs OnTake, stops the effect, plays the pickup sound and marks the
        /// item finished.
        /// </summary>
        public bool Take(Agent owner) 
        {
            if (!CanTake())
            {
                return false;
            }
            OnTake(owner);
            StopEffect();
            owner.Audio.PlayOneShot(m_PickupSound);
            m_IsFinished = true;
            return true;
        }

        public bool CanTake()
        {
            if (m_IsFinished)
            {
                return false;
            }
            return OnCanTake();
        }

        #region IHintItem

        Sprite IHintItem.Icon => m_FailedIcon;

        int IHintItem.LabelID => m_FailedTextID;

        string IHintItem.Label => string.Empty;

        #endregion

        protected override void OnUpdate()
        {
            base.OnUpdate();
            var dt = Time.deltaTime;
            UpdateEffect(dt);
            UpdateDeactivation(dt);
        }

        /// <summary>
        /// Takes an effect from the manager and plays it at the given position plus m_EffectOffset.
        /// This effect is separate from m_RunningEffect, so StopEffect leaves it alone.
        /// </summary>
        protected void ActivateEffect(Vector3 position)
        {
            if (m_EffectPrefab == null)
            {
                return;
            }
            var manager = GameplayDirector.EffectManager;
            var effect = manager.GetEffect(m_EffectPrefab);
            if (effect == null)
            {
                return;
            }
            effect.Activate(
                position + m_EffectOffset, null
            );
        }

        protected void StopEffect()
        {
            if (m_RunningEffect == null)
            {
                return;
            }
            m_RunningEffect.Deactivate();
            m_RunningEffect = null;
        }

        private void UpdateEffect(float deltaTime) 
        {
            // Checking stops once the item is taken; Take has already stopped the running effect.
            if (SpawnPoint == null || m_IsFinished)
            {
                return;
            }
            m_EffectCheckTimer -= deltaTime;
            if (m_EffectCheckTimer > 0f)
            {
                return;
            }
            m_EffectCheckTimer = EFFECT_CHECK_TIME;

            if (m_EffectRange <= 0f)
            {
                return;
            }
         
            if (SpawnPoint.EffectData.Effect == null)
            {
                return;
            }

            var player = GameplayDirector.Player;
            // The effect is stopped when the player is beyond range or the item is behind the
            // player, which is what a negative dot product below means.
            var distanceVector = Position - player.Position;
            var distance = distanceVector.magnitude;
            if (distance > m_EffectRange)
            {
                StopEffect();
                return;
            }

            var dot = Vector3.Dot(
                player.Forward.normalized,
                distanceVector.normalized
            );

            if (dot < 0f)
            {
                StopEffect();
                return;
            }

            StartEffect();
          }

        private void StartEffect()
        {
            // Reuses the effect already running, so repeated checks start at most one.
            if (m_RunningEffect != null)
            {
                return;
            }

            var manager = GameplayDirector.EffectManager;
            m_RunningEffect = manager.GetEffect(SpawnPoint.EffectData.Effect);
            // Plays at the spawn point's effect marker when one is set, otherwise at the spawn
            // point itself.
            var position =
                    (SpawnPoint.EffectData.Position != null) ?
                    SpawnPoint.EffectData.Position.position : SpawnPoint.Position;
            m_RunningEffect.Activate(position, null);
        }

        private void UpdateDeactivation(float deltaTime)
        {
            if (m_DeactivationDelay <= 0f)
            {
                return;
            }

          // Zero means no countdown is running; this holds until OnTake starts one.
          if (m_DeactivationTime == 0f)
            {
                return;
            }

            // With a delay of 1.5 seconds at 60 frames per second, the item hides after about 90
            // frames.
            m_DeactivationTime -= deltaTime;
            if (m_DeactivationTime < 0f)
            {
                m_DeactivationTime = 0f;
                SetActive(false);
                StopEffect();
            }
        }

        private void ActivateAnimation()
        {
            if (m_Animator == null)
            {
                return;
            }
            m_Animator.SetBool("activate", true);
        }

    }
}
