/*
 * Runs one game session: it finds its child managers and gameplay objects, builds the wishlist and
 * spawns items, then starts the round with the player and, except on Practice difficulty, enemies.
 * Each frame it sends queued timed messages, polls enemies to switch pursuit audio, and adds play
 * time while the game runs. A Player.Catched message costs a life and either respawns everyone and
 * resets gameplay objects or, with no lives left, ends in the game-over view. The scene calls
 * Initialize before Start, and Update does nothing until Initialize has finished.
 */
using Game.Settings;
using Game.Gameplay;
using Game.GUI;
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Game.Gameplay
{
    public class GameplayDirector : MonoBehaviour, ISceneObject
    {
        /// <summary>
        /// Pursuit is polled every 0.25 s while no enemy pursues and every 3 s once one does, so
        /// pursuit audio lasts at least about 3 s after it starts.
        /// </summary>
        private const float PURSUIT_START_CHECK_INTERVAL = 0.25f;
        private const float PURSUIT_END_CHECK_INTERVAL = 3f;

        public GameScene Scene { get; private set; }
        public GameSettings GameSettings { get; private set; }
        public AudioManager AudioManager { get; private set; }
        public TrapsManager TrapsManager { get; private set; }
        public WaypointsManager WaypointsManager { get; private set; }
        public SpawnManager SpawnManager { get; private set; }
        public MoneyManager MoneyManager { get; private set; }
        public EmotesManager EmotesManager { get; private set; }
        public EffectManager EffectManager { get; private set; }
        public DifficultySettings Difficulty { get; private set; }
        public int Attempt { get; private set; }
        public int Lives { get; private set; }
        public int MaxLives { get; private set; }
        public bool IsGameRunning { get; private set; }
        public bool IsSecretRoomDiscovered { get; set; }
        public float MusicVolume
        {
            get => AudioManager.MusicVolume;
            set => SetMusicVolume(value);
        }

        public List<InteractiveObject> InteractiveObjects => m_InteractiveObjects;
        public List<Pickup> Pickups => m_Pickups;
        public Waypoint[] Waypoints { get; private set; }
        public Player Player { get; private set; }
        public List<Enemy> Enemies => SpawnManager.SpawnedEnemies;
        public List<Wish> Wishlist => m_Wishlist;
        public SpawnPoint[] SpawnPoints { get; private set; } 
        public float LastRoundEndTime { get; private set; }
        public DateTime StartDateTime { get; private set; }
        public EControlType ControlType => GetControlType();
        public float LookSensitivity { get; private set; }
        public int MinWishesToFulfill { get; private set; }
        /// <summary>
        /// The setter starts or stops pursuit audio on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public bool IsPursuit
        { 
            get => m_IsPursuit; 
            private set => SetPursuit(value); 
        }
        public float PlayTime { get; private set; }
        public List<ISecret> Secrets => m_Secrets;

        [SerializeField] private EDifficulty m_InitialDifficulty;
        [SerializeField] private EControlType m_ControlType;
        [SerializeField] private bool DEBUG_SPAWNINTEMS;

        private List<MessageSettings> m_Messages = new List<MessageSettings>();
        private float m_MessageTime;
        private bool m_ExtraLifeOffered;
        private List<IGameplayObject> m_GameplayObjects = new List<IGameplayObject>();
        private List<DifficultyControlledItem> m_DifficultyItems = new List<DifficultyControlledItem>(8);
        private List<InteractiveObject> m_InteractiveObjects = new List<InteractiveObject>(32);
        private List<Pickup> m_Pickups = new List<Pickup>(32); 
        private List<ISecurityObject> m_SecurityObjects = new List<ISecurityObject>(16);
        private List<Wish> m_Wishlist = new List<Wish>(32);
        private List<ISecret> m_Secrets = new List<ISecret>(4);
        private WishlistGenerator m_WishlistGenerator = new WishlistGenerator();
        private bool m_IsPursuit;
        private float m_PursuitCheckTime;
        private bool m_IsInitialized;
        
        public void Pause(bool pause)
        {
            // A timeScale of 0 halts deltaTime-based timers and WaitForSeconds waits in
            // coroutines.
            Time.timeScale = !pause ? 1 : 0;
        }
        
        public void SetLookSensitivity(float value)
        {
            LookSensitivity = value;
            UserSettings.SetLookSensitivity(ControlType, value);
        }

        public void SetAlarm(Vector3 position)
        {
        }

        public bool CanFinishGame()
        {
            return Player.WishesFulfilled >= MinWishesToFulfill;
        }

        /// <summary>
        /// Example: 3 fulfilled of a minimum of 6 gives 0.5; the value passes 1 once more than the
        /// minimum are fulfilled, and a minimum of 0 returns 0 instead of dividing by zero.
        /// </summary>
        public float GetWishesProgress()
        {
            if (MinWishesToFulfill == 0) return 0;
            return (float) Player.WishesFulfilled / MinWishesToFulfill;
        }

        public void FinishGame(ExitInteractiveObject interactiveObject)
        {
            IsGameRunning = false;
            StartCoroutine(FinishGameSuccessful_Coroutine());
        }

        /// <summary>
        /// Goes negative once the player has fulfilled more than the minimum.
        /// </summary>
        public int GetRemainingWishes()
        {
            return MinWishesToFulfill - Player.WishesFulfilled;
        }

        /// <summary>
        /// Every collected security object gets the same deactivation duration, and the message
        /// carries that duration.
        /// </summary>
        public void DisableSecurity()
        {
            var time = GameSettings.Security.DeactivationDuration;
            foreach (var securityObject in m_SecurityObjects)
            {
                securityObject.Deactivate(time);
            }
            Messages.Send(MessageID.Security.Deactivated, this, time);
        }

        public void AddLife()
        {
            // Lives never exceed MaxLives; at the cap no message is sent.
            if (Lives >= MaxLives) return;

            ++Lives;
            Messages.Send(MessageID.Player.LivesChanged, sender: this, param: null);
        }

        void OnDestroy()
        {
            Deinitialize();
        }

        /// <summary>
        /// PlayTime grows only while IsGameRunning, so the intro, busted and respawn phases aren't
        /// counted.
        /// </summary>
        void Update()
        {
            if (!m_IsInitialized) return;
            
            var dt = Time.deltaTime;
            TrySendMessage();
            UpdatePursuitState(dt);

            if (IsGameRunning) PlayTime += dt;
        }
        
        private void UpdatePursuitState(float deltaTime)
        {
            // m_PursuitCheckTime starts at 0, so the first frame only decrements it and polling
            // begins on the next.
            if (m_PursuitCheckTime >= 0)
            {
                m_PursuitCheckTime -= deltaTime;
                return;
            }

            var enemies = SpawnManager.SpawnedEnemies;
            var count = enemies.SafeCount();
            bool isPursuit = false;
            for (int i = 0; i < count; i++)
            {
                var enemy = enemies[i];
                if (!enemy.IsPursuit) continue;
                isPursuit = true;
                break;
            }

            IsPursuit = isPursuit;
            m_PursuitCheckTime = !isPursuit ? PURSUIT_START_CHECK_INTERVAL : PURSUIT_END_CHECK_INTERVAL;
        }

        /// <summary>
        /// Ready only when every collected gameplay object reports itself initialized; an empty
        /// list counts as ready.
        /// </summary>
        bool ISceneObject.IsReadyForActivation => GetIsReadyForActivation();


        void ISceneObject.Initialize(IScene scene)
        {
            Scene = scene as GameScene;
            Initialize();
        }

        void ISceneObject.Start(IScene scene)
        {
            StartCoroutine(GameStart_Coroutine());
        }
        
        private void OnPlayerCatched(object sender, object data)
        {
            StartCoroutine(PlayerCatched_Coroutine());
        }

        /// <summary>
        /// The busted view shows for 2.5 s before a life and an attempt are counted. With no lives
        /// left the game-over coroutine runs to its end; otherwise the player, and enemies outside
        /// Practice, respawn and gameplay objects are reset before IsGameRunning is set again.
        /// </summary>
        private IEnumerator PlayerCatched_Coroutine()
        {
            IsGameRunning = false;
            
            var view = Scene.Frontend.Push<BustedView>();
            yield return new WaitForSeconds(2.5f);
            view.Close();

            Lives -= 1;
            Attempt += 1;
            
            StoreAttempt();
            
            if (Lives <= 0)
            {
                yield return FinishGame_Coroutine();
                yield break;
            }

            var waitView = Scene.Frontend.Show<RespawnView>();
            yield return new WaitForSeconds(1);
            
            SpawnManager.RespawnPlayer();
            if (Difficulty.Type != EDifficulty.Practice) SpawnManager.RespawnEnemies();

            ResetGameplay();

            if (waitView != null) waitView.Close();

            LastRoundEndTime = Time.timeSinceLevelLoad;
            IsGameRunning = true;
        }

        /// <summary>
        /// Order matters: Difficulty is set before MinWishesToFulfill reads it, the wishlist is
        /// generated before its count is used, Player is read only after SpawnManager.Initialize,
        /// and gameplay objects are loaded before SpawnItems appends spawned pickups to the same
        /// list.
        /// </summary>
        private void Initialize()
        {
            GameSettings = SettingsManager.Instance.GameSettings;
            Attempt = 1;
            MaxLives = GameSettings.MaxLives;
            Lives = GameSettings.BasicStartLives;
            IAPItemSettings extraLifeSettings = SettingsManager.GetSettings<IAPItemSettings>(GameSettings.InAppPurchases.ExtraLife);
            // Owning the extra-life purchase replaces the basic starting lives with the premium
            // count.
            if (UserSettings.GetHasIAP(extraLifeSettings))
            {
                Lives = GameSettings.PremiumStartLives;
            }
            StoreAttempt();
            SetDifficulty();
            Waypoints = GetComponentsInChildren<Waypoint>();
            SpawnPoints = GetComponentsInChildren<SpawnPoint>();
            WaypointsManager = GetComponentInChildren<WaypointsManager>();
            AudioManager = GetComponentInChildren<AudioManager>();
            SpawnManager = GetComponentInChildren<SpawnManager>();
            MoneyManager = GetComponentInChildren<MoneyManager>();
            EmotesManager = GetComponentInChildren<EmotesManager>();
            EffectManager = GetComponentInChildren<EffectManager>();
            TrapsManager = GetComponentInChildren<TrapsManager>();
            
            GenerateWishList();

            SpawnManager.Initialize(this);
            WaypointsManager.Initialize(this);
            AudioManager.Initialize(this);
            MoneyManager.Initialize(this);
            EmotesManager.Initialize(this);
            EffectManager.Initialize(this);
            TrapsManager.Initialize(this);
            Player = SpawnManager.Player;

            // Truncated toward zero: 10 wishes at a fraction of 0.75 give 7.
            MinWishesToFulfill = (int) (Wishlist.Count * Difficulty.MinWishesToFulfill);
            
            CreateStartDateTime();

            var sensitivity = UserSettings.GetLookSensitivity(ControlType);
            // A stored sensitivity of 0 is treated as unset and replaced by the default for the
            // control type.
            sensitivity = sensitivity != 0 ? sensitivity : GameSettings.GetLookSensitivity(ControlType).Default;
            SetLookSensitivity(sensitivity);
            
            LoadGameplayObjects();
            SpawnItems();
            MusicVolume = UserSettings.GetMusicVolume();
            
            m_Messages.AddRange(GameSettings.Messages);
            Messages.Subscribe(MessageID.Player.Catched, this, OnPlayerCatched);
            m_IsInitialized = true;
        }

        private void Deinitialize()
        {
            Messages.Unsubscribe(MessageID.Player.Catched, this, OnPlayerCatched);
        }

        /// <summary>
        /// The delay is counted from the moment of scheduling, so each message follows the previous
        /// one by its own delay; with the queue empty nothing is scheduled.
        /// </summary>
        private void ScheduleNextPlayerSpeakMessage()
        {
            if (m_Messages.Count == 0) return;
         
            m_MessageTime = Time.timeSinceLevelLoad + m_Messages[0].Delay;
        }

        /// <summary>
        /// A time of 0 or below means nothing is scheduled. The time is set to float.MinValue
        /// before the next one is scheduled, so with an empty queue it stays unscheduled and each
        /// message goes out once. Example: scheduled at 5 s with a 10 s delay, the message is sent
        /// at 15 s.
        /// </summary>
        private void TrySendMessage()
        {
            if (m_MessageTime <= 0) return;
            if (m_MessageTime > Time.timeSinceLevelLoad) return;
            
            m_MessageTime = float.MinValue;

            var message = m_Messages[0];
            m_Messages.RemoveAt(0);
            ScheduleNextPlayerSpeakMessage();
            
            Messages.Send(MessageID.Game.Message, this, param: message);
        }

        private void LoadGameplayObjects()
        {
            // Includes inactive children. Each object is initialized with this director and sorted
            // by type into the lists; one object can land in several.
            GetComponentsInChildren(true, m_GameplayObjects);

            foreach (var gameplayObject in m_GameplayObjects)
            {
                if (gameplayObject == null) return;
                
                gameplayObject.Initialize(this);

                m_InteractiveObjects.AddNotNull(gameplayObject as InteractiveObject); 
                m_DifficultyItems.AddNotNull(gameplayObject as DifficultyControlledItem);
                m_Pickups.AddNotNull(gameplayObject as Pickup);
                m_SecurityObjects.AddNotNull(gameplayObject as ISecurityObject);
                m_Secrets.AddNotNull(gameplayObject as ISecret);
            }
        }

        /// <summary>
        /// One pickup is spawned per wish and linked to it; a wish for which SpawnItem returns null
        /// gets none. Forced and inventory items are then added to the same list.
        /// </summary>
        private void SpawnItems()
        {
            foreach (var wish in m_Wishlist)
            {
                var pickup = SpawnManager.SpawnItem(wish.Item);
                if (pickup == null) continue;
                pickup.Initialize(wish);
                m_Pickups.AddNotNull(pickup);
            }

            SpawnManager.SpawnForcedItems(m_Pickups);
            SpawnManager.SpawnInventoryItems(m_Pickups);
        }

        private void GenerateWishList()
        {
            m_WishlistGenerator.GenerateWishlist(m_Wishlist);
        }

        private bool IsItemSpawnPoint(string settingsID)
        {
            for (int i = 0; i < SpawnPoints.SafeLength(); i++)
            {
                var sp = SpawnPoints[i] as ItemSpawnPoint;
                if (sp == null) continue;

                if(Array.Exists(sp.AllowedItems, obj => obj == settingsID)) return true;
            }
            
            return false;
        }

        private void SetMusicVolume(float volume)
        {
            UserSettings.SetMusicVolume(volume);
            
            if(!AudioManager.Music.isPlaying) AudioManager.Music.Play();
            
            AudioManager.MusicVolume = volume;
        }

        private bool GetIsReadyForActivation()
        {
            for (int i = 0; i < m_GameplayObjects.SafeCount(); i++)
            {
                var gameplayObject = m_GameplayObjects[i];
                if (!gameplayObject.IsInitialized) return false;
            }

            return true;
        }

        private void StoreAttempt()
        {
            UserSettings.SetAttempts(1);
        }

        /// <summary>
        /// Runs after a respawn, so each gameplay object, such as an EmotePoint, drops its owner
        /// and rolls a new cooldown.
        /// </summary>
        private void ResetGameplay()
        {
            foreach (var gameplayObject in m_GameplayObjects)
            {
                gameplayObject.Reset();
            }
        }
        
        /// <summary>
        /// The round counts as not running for the second the start view is shown; timed messages
        /// are scheduled only once it runs.
        /// </summary>
        private IEnumerator GameStart_Coroutine()
        {
            IsGameRunning = false;
            
            var startView = Scene.Frontend.Show<GameplayStartView>();
            yield return new WaitForSeconds(1);
            
            SpawnManager.SpawnPlayer();
            if (Difficulty.Type != EDifficulty.Practice) SpawnManager.SpawnEnemies();
            
            startView.Close();

            IsGameRunning = true;
            ScheduleNextPlayerSpeakMessage();
        }

        private void CreateStartDateTime()
        {
            var startTime = GameSettings.StartTime;
            var now = DateTime.Now;
            // Combines the current year with the configured month, day and time of day.
            StartDateTime = new DateTime(now.Year, startTime.Month, startTime.Day, startTime.Hours, startTime.Minutes, startTime.Seconds);
        }

        private void DebugSpawnAllItems()
        {
            m_Pickups.Clear();

            foreach (var sp in SpawnPoints)
            {
                SpawnManager.SpawnDebugItems(sp, m_Pickups);
            }
        }
        
        /// <summary>
        /// Polls the view each frame until it reports finished, then leaves the scene with the Exit
        /// reason.
        /// </summary>
        private IEnumerator FinishGameSuccessful_Coroutine()
        {
            var view = Scene.Frontend.Show<GameSuccessView>();
            while (!view.IsFinished)
            {
                yield return null;
            }
            Scene.FinishGame(EExitGameReason.Exit);
        }

        private EControlType GetControlType()
        {
            return EControlType.Touch;
        }
        
        /// <summary>
        /// Differs from the successful finish only in the view shown and the GameOver reason passed
        /// to the scene.
        /// </summary>
        private IEnumerator FinishGame_Coroutine()
        {
            var view = Scene.Frontend.Show<GameOverView>();
            while (!view.IsFinished)
            {
                yield return null;
            }
            Scene.FinishGame(EExitGameReason.GameOver);
        }
        
        private void SetPursuit(bool isPursuit)
        {
            if (isPursuit)
            {
                AudioManager.ActivatePursuit();
            }
            else
            {
                AudioManager.StopPursuit();
            }
            
            m_IsPursuit = isPursuit;
        }
        
        /// <summary>
        /// A stored DEBUG difficulty is replaced by the inspector's initial difficulty; only active
        /// child items receive the chosen settings, since inactive ones are excluded by the false
        /// argument.
        /// </summary>
        private void SetDifficulty()
        {
            var diff = UserSettings.GetDifficulty();
            if (diff == EDifficulty.DEBUG)
            {
                diff = m_InitialDifficulty;
            }
            Difficulty = GameSettings.GetDifficultySettings(diff);
            
            var difItems = GetComponentsInChildren<DifficultyControlledItem>(false);
            foreach (var difItem in difItems)
            {
                difItem.SetDifficulty(Difficulty);
            }
        }
        
    }
}
