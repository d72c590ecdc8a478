/*
 * Base component for scene objects that a player or enemy can use, built from inspector settings
 * for activation rules, texts, sounds and effects. The director must call Initialize first,
 * because blocking checks, effects and the audio fallback all read the director it stores.
 * Interact passes a request through CanInteract (finished, remote-only, AI, blocker and subclass
 * checks) and then runs Interact_Internal. That step plays feedback, triggers remotely controlled
 * objects, runs the OnInteraction hook, marks the object unlocked and activated, and toggles
 * related GameObjects. RemoteInteraction skips the checks, and OnUpdate separately shows or hides
 * a highlight effect based on where the player is and which way they face.
 */
using System;
using UnityEngine;

namespace Game.Gameplay
{
    [DisallowMultipleComponent]
    public class InteractiveObject : BaseBehaviour, IGameplayObject, IAttractiveObject, IHintItem
    {
        /// <summary>
        /// Seconds between highlight visibility checks in UpdateHighlightEffect; frames in between
        /// only count the timer down and return.
        /// </summary>
        private const float EFFECT_CHECK_TIME = 0.2f;

        [Header("GUI")][SerializeField] private Sprite m_Icon = null;
        [SerializeField] private Sprite m_HintIcon = null;
        [SerializeField] private bool m_IsInfoHidden;

        [Header("Activation")]
        [Attributes.SettingsID(typeof(Settings.InventoryItemSettings))]
        [SerializeField] private string m_ActivationItemID = null;
        /// <summary>
        /// When set, a successful interaction marks the object finished, which makes every later
        /// CanInteract fail and stops the highlight.
        /// </summary>
        [SerializeField] private bool m_FinishAfterActivation = false;
        [SerializeField] private bool m_IsUsableByAI = false;
        /// <summary>
        /// Only when this is set does a Reset call reach the OnReset hook.
        /// </summary>
        [SerializeField] private bool m_IsResetable = false;
        [SerializeField] private float m_ScanDistance;
        [SerializeField] private Transform m_ScanPosition = null;
        [SerializeField] private GameObject[] m_ObjectsToActivate = null;
        [SerializeField] private GameObject[] m_ObjectsToDeactivate = null;
        [SerializeField] private bool m_IsTriggerActivation = false;

        [Header("Interaction Blockers")]
        [SerializeField] private Blockers m_Blockers;

        [Header("Blocking Items")]
        [Attributes.SettingsID(typeof(Settings.ItemSettings))]
        [SerializeField] private string m_BlockingItem = null;

        [Header("Remotely controlled Interactions")]
        [SerializeField] private InteractiveObject[] m_RemotelyControlledItems = null;
        /// <summary>
        /// Makes CanInteract always return false, so a plain Interact fails while RemoteInteraction
        /// from another object still works.
        /// </summary>
        [SerializeField] private bool m_IsRemotelyControledItem = false;

        [Header("AI")]
        [Range(0.0f, 1.0f)]
        [SerializeField] private float m_AttractEnemyChance = 0.0f;
        [SerializeField] private Transform m_AttractivePoint = null;

        [Header("Texts")]
        [Attributes.LocalizeID]
        [SerializeField] private int m_ItemNameTextID;
        [SerializeField] private int m_ActivationHintTextID;
        [SerializeField] private int m_ActivationTextTextID;

        [Header("Sounds")]
        [SerializeField] private AudioClip m_ActivationSound = null;
        [SerializeField] private AudioClip m_ActivationFailedSound = null;

        [Header("Effect")]
        [SerializeField] private GameplayEffectData m_ActivationEffect;
        [SerializeField] private GameplayEffectData m_HighlightEffect;
        [SerializeField] private bool m_HighlightUntilActivation = false;

        protected bool m_IsInitialized = false;
        /// <summary>
        /// Set by the first successful interaction; once it is true, the activation item is no
        /// longer required and the activator sound is skipped.
        /// </summary>
        private bool m_IsUnlocked = false;
        public AudioSource Audio { get; private set; }
        public bool IsInfoHidden { get { return m_IsInfoHidden; } }

        public bool IsFinished { get; set; }
        public bool ShowInteraction { get { return IsFinished == false; } }
        public bool IsUsableByAI { get { return m_IsUsableByAI; } }
        public bool IsActivationRequired { get { return GetIsActivationRequired(); } }
        public bool FinishAfterActivation { get { return m_FinishAfterActivation; } }
        public string ActivationItemID { get { return m_ActivationItemID; } }
        public string ItemName { get { return GetLocalizedText(m_ItemNameTextID); } }
        public int ItemNameTextID { get { return m_ItemNameTextID; } }
        public string ActivationText { get { return GetLocalizedText(m_ActivationTextTextID); } }
        public string ActivationHint { get { return GetLocalizedText(m_ActivationHintTextID); } }
        public int ActivationHintID { get { return m_ActivationHintTextID; } }
        public virtual AudioClip ActivationSound { get { return m_ActivationSound; } }
        public float ScanDistance { get { return m_ScanDistance; } }
        public Blockers BlockersInfo { get { return m_Blockers; } }
        public Sprite Icon { get { return m_Icon; } }
        public Vector3 ScanPosition { get { return m_ScanPosition != null ? m_ScanPosition.position : Position; } }
        public bool IsTriggerActivation { get { return m_IsTriggerActivation; } }

        protected GameplayDirector GameplayDirector { get; private set; }
        protected string BlockingItem { get { return m_BlockingItem; } }

        /// <summary>
        /// Highlight instance currently shown, or null; StartEffect and StopEffect use it so that
        /// at most one instance runs.
        /// </summary>
        private GameplayEffect m_RunningEffect = null;
        private float m_EffectCheckTimer = 0.0f;
        /// <summary>
        /// Player distance within which the highlight may show, read from game settings in
        /// Initialize; zero or less turns the highlight checks off.
        /// </summary>
        private float m_EffectRange;
        /// <summary>
        /// Set by each successful interaction; together with m_HighlightUntilActivation it keeps
        /// the highlight stopped from then on.
        /// </summary>
        private bool m_WasActivated = false;

        /// <summary>
        /// Overridable hooks; the base versions do nothing, OnCanInteract allows by default and
        /// CanBeUsedByAI refuses by default.
        /// </summary>
        protected virtual void OnInitialized() { }
        protected virtual void OnDeinitialized() { }
        protected virtual void OnReset() { }
        protected virtual void OnInteractionFinished(Agent agent) { }
        protected virtual void OnInteraction(Agent agent) { }
        protected virtual void OnInteractionFailed() { }
        protected virtual bool OnCanInteract(Agent agent) { return true; }
        protected virtual bool CanBeUsedByAI(Agent agent) { return false; }
        protected virtual string GetHintText() { return string.Empty; }

        /// <summary>
        /// A refused request runs OnInteractionFailed and returns false; an accepted one runs the
        /// full activation and returns true.
        /// </summary>
        public bool Interact(Agent agent)
        {
            if(CanInteract(agent) == false)
            {
                OnInteractionFailed();
                return false;
            }

            return Interact_Internal(agent);
        }

        /// <summary>
        /// Runs the activation with no CanInteract check, so it works on remote-only, blocked or
        /// finished objects; ActivateRemoteControl uses it.
        /// </summary>
        public bool RemoteInteraction(Agent agent)
        {
            return Interact_Internal(agent);
        }

        /// <summary>
        /// Returns the first blocker that applies, in a fixed priority order: attempt count,
        /// unfinished blocker objects, missing activation item, and then, for an exit object only,
        /// the director refusing to finish the game.
        /// </summary>
        public EBlockingType GetBlockingType()
        {
            if (GetIsBlockedByAttempt()) { return EBlockingType.Attempts; }
            if (GetIsBlockedByOtherObjects()) { return EBlockingType.OtherObjects;}
            if (GetIsBlockedByActivationItems()) { return EBlockingType.ActivationItems; }
            if ((this is ExitInteractiveObject) && GameplayDirector.CanFinishGame() == false) { return EBlockingType.WaitingForWinish; }

            return EBlockingType.None;
        }

        /// <summary>
        /// True only while the object is unfinished and has a non-empty blocking ID equal to the
        /// given settings' ID.
        /// </summary>
        public bool IsBlockingItem(Settings.ItemSettings settings)
        {
            if (settings == null)
            {
                return false;
            }

            if(IsFinished)
            {
                return false;
            }

            if(m_BlockingItem.IsNullOrEmpty())
            {
                return false;
            }

            return settings.ID == m_BlockingItem;
        }

        bool IGameplayObject.IsInitialized
        {
            get { return m_IsInitialized; }
        }

        GameplayDirector IGameplayObject.GameplayDirector
        {
            get { return GameplayDirector; }
        }

        /// <summary>
        /// Stores the director and the effect range that Interact and OnUpdate rely on;
        /// OnInitialized runs before m_IsInitialized becomes true, so subclasses still see it as
        /// false there.
        /// </summary>
        void IGameplayObject.Initialize(GameplayDirector director)
        {
            GameplayDirector = director;
            Audio = GetComponent<AudioSource>();
            m_EffectRange = Settings.SettingsManager.Instance.GameSettings.InteractiveObjects.EffectRange;
            
            OnInitialized();

            m_IsInitialized = true;
        }

        void IGameplayObject.Deinitialize()
        {
            OnDeinitialized();
        }

        void IGameplayObject.Reset()
        {
            if (m_IsResetable == false)
            {
                return;
            }
            OnReset();
        }

        Vector3 IAttractiveObject.Position
        {
            get { return m_AttractivePoint != null ? m_AttractivePoint.position : Position; }
        }

        void IAttractiveObject.Inspect(Agent agent)
        {
            
        }

        Sprite IHintItem.Icon
        {
            get { return m_HintIcon; }
        }

        int IHintItem.LabelID
        {
            get { return m_ItemNameTextID; }
        }

        string IHintItem.Label
        {
            get { return GetHintText(); }
        }

        /// <summary>
        /// Plays on the object's own AudioSource when it has one, otherwise on the director's
        /// shared interactive source; a null clip plays nothing.
        /// </summary>
        protected void PlayOneShot(AudioClip clip)
        {
            if(clip == null)
            {
                return;
            }

            AudioSource source = Audio != null ? Audio : GameplayDirector.AudioManager.Interactives;
            source.PlayOneShot(clip);
        }

        /// <summary>
        /// Order matters: finished and remote-only objects refuse everyone. An Enemy is then judged
        /// only by CanBeUsedByAI, skipping blockers and OnCanInteract, while any other agent must
        /// have no blocker and pass OnCanInteract.
        /// </summary>
        public bool CanInteract(Agent agent)
        {
            if(IsFinished)
            {
                return false;
            }

            if(m_IsRemotelyControledItem)
            {
                return false;
            }

            Enemy enemy = agent as Enemy;
            if(enemy != null)
            {
                return CanBeUsedByAI(agent);
            }

            if(GetBlockingType() != EBlockingType.None)
            {
                return false;
            }

            return OnCanInteract(agent);
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            UpdateHighlightEffect();
        }

        /// <summary>
        /// Rolls 0..1 and sends the noise when the roll does not exceed the chance; with a chance
        /// of 0.3, a roll of 0.25 sends it and a roll of 0.4 does not.
        /// </summary>
        private void TryAttractEnemy()
        {
            if(m_AttractEnemyChance <= 0.0f)
            {
                return;
            }
            float roll = UnityEngine.Random.Range(0.0f, 1.0f);
            if(roll > m_AttractEnemyChance)
            {
                return;
            }

            Messages.Send(MessageID.Noise.Appeared, this, null);
        }

        /// <summary>
        /// An activation item is needed only while an ID is set and no interaction has succeeded
        /// yet.
        /// </summary>
        private bool GetIsActivationRequired()
        {
            return m_ActivationItemID.IsNullOrEmpty() == false && m_IsUnlocked == false;
        }

        private void ActivateRemoteControl(Agent agent)
        {
            int length = m_RemotelyControlledItems.SafeLength();
            for(int i = 0; i < length; ++i)
            {
                InteractiveObject item = m_RemotelyControlledItems[i];
                if (item == null || item.IsFinished)
                {
                    continue;
                }

                item.RemoteInteraction(agent);
            }
        }

        /// <summary>
        /// Feedback and remote objects come first, then the subclass hook, then player-only extras.
        /// TryPlayActivatorSound must run before m_IsUnlocked is set, because it returns early once
        /// the object is unlocked. The finished flag and the Activated message follow, and related
        /// objects are toggled last.
        /// </summary>
        private bool Interact_Internal(Agent agent)
        {
            PlayOneShot(ActivationSound);
            ActivateEffect(m_ActivationEffect);

            ActivateRemoteControl(agent);
            OnInteraction(agent);

            Player player = agent as Player;
            if(player != null)
            {
                TryPlayActivatorSound(player);
                TryAttractEnemy();
            }

            if(m_FinishAfterActivation)
            {
                IsFinished = true;
                OnInteractionFinished(agent);
            }

            m_IsUnlocked = true;
            Messages.Send(MessageID.InteractiveObject.Activated, this, null);
            m_WasActivated = true;

            ProcessRelatedObjectsActivation();

            return true;
        }

        /// <summary>
        /// Plays the held item's own activation sound, only before the first unlock and only when
        /// the held item's ID matches the activation item and the item is itself an
        /// InteractiveObject.
        /// </summary>
        private void TryPlayActivatorSound(Player player)
        {
            if(m_IsUnlocked)
            {
                return;
            }

            IPlayerItem item = player != null ? player.HoldingItem : null;
            if(item == null)
            {
                return;
            }

            if(m_ActivationItemID != item.ItemID)
            {
                return;
            }

            InteractiveObject interactiveObject = item as InteractiveObject;
            if(interactiveObject == null)
            {
                return;
            }

            PlayOneShot(interactiveObject.m_ActivationSound);
        }

        /// <summary>
        /// Text IDs of zero or less mean no text and return an empty string without a localization
        /// lookup.
        /// </summary>
        private string GetLocalizedText(int textID)
        {
            if(textID <= 0)
            {
                return string.Empty;
            }

            return Localization.LocalizationManager.GetText(textID);
        }

        /// <summary>
        /// Blocked while the director's attempt count is below MinAttempt; with MinAttempt 2 and
        /// Attempt 1, the object stays blocked.
        /// </summary>
        private bool GetIsBlockedByAttempt()
        {
            return GameplayDirector.Attempt < m_Blockers.MinAttempt;
        }

        private bool GetIsBlockedByActivationItems()
        {
            if(IsActivationRequired == false)
            {
                return false;
            }

            return GameplayDirector.Player.HasInventoryItem(m_ActivationItemID) == false;
        }

        /// <summary>
        /// Blocked if any listed blocker is still unfinished; null entries and inactive or disabled
        /// blockers are ignored, so an empty or null list never blocks.
        /// </summary>
        private bool GetIsBlockedByOtherObjects()
        {
            InteractiveObject[] blockers = m_Blockers.Objects;
            for (int i = 0; i < blockers.SafeLength(); ++i)
            {
                InteractiveObject blocker = blockers[i];
                if (blocker == null)
                {
                    continue;
                }

                if (blocker.isActiveAndEnabled == false)
                {
                    continue;
                }

                if (blocker.IsFinished == false)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Takes an instance from the effect manager and fires it at the data's position transform,
        /// or at this object when none is set; data without an effect does nothing.
        /// </summary>
        private void ActivateEffect(GameplayEffectData effectData)
        {
            if(effectData.Effect == null)
            {
                return;
            }

            GameplayEffect effect = GameplayDirector.EffectManager.GetEffect(effectData.Effect);
            Vector3 position = effectData.Position != null ? effectData.Position.position : Position;

            effect.Activate(position, null);
        }

        /// <summary>
        /// Once the object is finished, or once it has been activated when
        /// m_HighlightUntilActivation is set, the effect stays stopped. Otherwise it is checked at
        /// most every EFFECT_CHECK_TIME seconds and shown while the player is in range and facing
        /// the object. Example: with a range of 5 and the player 3 units away facing the object,
        /// the dot is positive and the effect starts; turning away makes the dot negative and stops
        /// it.
        /// </summary>
        private void UpdateHighlightEffect()
        {
            if(m_HighlightEffect.Effect == null)
            {
                return;
            }

            if(IsFinished)
            {
                StopEffect();
                return;
            }

            if(m_HighlightUntilActivation && m_WasActivated)
            {
                StopEffect();
                return;
            }

            m_EffectCheckTimer -= UnityEngine.Time.deltaTime;
            if(m_EffectCheckTimer > 0.0f)
            {
                return;
            }

            // The timer is reset before the range check, so a non-positive range skips every check
            // and leaves any running effect as it is.
            m_EffectCheckTimer = EFFECT_CHECK_TIME;
            if (m_EffectRange <= 0.0f)
            {
                return;
            }

            Player player = GameplayDirector.Player;
            Vector3 dirToPlayer = Position - player.Position;
            float distance = dirToPlayer.magnitude;
            if (distance > m_EffectRange)
            {
                StopEffect();
                return;
            }

            // A negative dot means the object lies behind the player's facing direction; an
            // exactly perpendicular direction still counts as facing.
            float dot = Vector3.Dot(player.Forward.normalized, dirToPlayer.normalized);
            if(dot < 0.0f)
            {
                StopEffect();
                return;
            }

            StartEffect();
        }

        private void StartEffect()
        {
            // Keeps repeated checks from spawning a second instance while one is running.
            if(m_RunningEffect != null)
            {
                return;
            }

            m_RunningEffect = GameplayDirector.EffectManager.GetEffect(m_HighlightEffect.Effect);
            Vector3 position = m_HighlightEffect.Position != null ? m_HighlightEffect.Position.position : Position;

            m_RunningEffect.Activate(position, null);
        }

        private void StopEffect()
        {
            if(m_RunningEffect == null)
            {
                return;
            }

            m_RunningEffect.Deactivate();
            m_RunningEffect = null;
        }

        /// <summary>
        /// Every listed object is toggled, activations before deactivations, so an object listed in
        /// both arrays ends up inactive.
        /// </summary>
        protected void ProcessRelatedObjectsActivation()
        {
            foreach (var obj in m_ObjectsToActivate)
            {
                obj.SetActive(true);
            }

            foreach (var obj in m_ObjectsToDeactivate)
            {
                obj.SetActive(false);
            }
        }

        /// <summary>
        /// Conditions set in the inspector that GetBlockingType checks: objects that must be
        /// finished first, and the minimum attempt count.
        /// </summary>
        [System.Serializable]
        public class Blockers
        {
            public InteractiveObject[] Objects;
            public int MinAttempt;
        }

        /// <summary>
        /// Result of GetBlockingType; None means nothing blocks the interaction.
        /// </summary>
        public enum EBlockingType
        {
            None = 0,
            Attempts,
            OtherObjects,
            ActivationItems,
            WaitingForWinish
        }
    }
}
