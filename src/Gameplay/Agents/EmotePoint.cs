/*
 * Marks a waypoint where one agent at a time can emote: Register sets the owner, Unregister clears
 * it and restarts a random reuse cooldown, and the point is ready only with no owner and the
 * cooldown elapsed. The cooldown ticks down each update and is re-rolled on start and whenever the
 * director resets gameplay objects.
 */
using Game.Attributes;
using Game.Settings;
using UnityEngine;

namespace Game.Gameplay
{
    /// <summary>
    /// Serialized per point: Duration and the icon settings are read by the agent's emote
    /// component, ReuseTime by the point itself.
    /// </summary>
    [System.Serializable]
    public class EmoteData
    {
        [SettingsID(typeof(EmoteSettings))]
        public string EmoteID;
        public FloatRange Duration;
        public FloatRange ReuseTime;

        [Header("Multiple Icons Settings")]
        public Sprite[] Icons;
        public FloatRange IconSwitchInterval = new FloatRange(2, 5);
    }

    public class EmotePoint : Waypoint, IGameplayObject
    {
        public EmoteData Data => m_Data;
        public float ReuseTime { get; private set; }
        public Agent Owner { get; private set; }
        public bool IsReady => GetIsReady();
        
        [SerializeField] private EmoteData m_Data;
        private GameplayDirector m_Director;

        public void Register(Agent owner)
        {
            Owner = owner;
        }

        public void Unregister()
        {
            Owner = null;
            // Re-rolled on each release, so the point stays unavailable until the new cooldown
            // ends.
            SetReuseTime();
        }

        protected override void OnStart()
        {
            base.OnStart();
            
            SetReuseTime();
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();

            // Counts down only while positive, on scaled time, so it freezes while the game is
            // paused.
            if (ReuseTime > 0) ReuseTime -= Time.deltaTime;
        }

        bool IGameplayObject.IsInitialized => m_Director != null;
        GameplayDirector IGameplayObject.GameplayDirector => m_Director;

        void IGameplayObject.Initialize(GameplayDirector director)
        {
            m_Director = director;
        }

        void IGameplayObject.Deinitialize()
        {
        }

        void IGameplayObject.Reset()
        {
            SetReuseTime();
            Owner = null;
        }

        private bool GetIsReady()
        {
            if (Owner != null) return false;
            return ReuseTime <= 0;
        }

        private void SetReuseTime()
        {
            ReuseTime = Data.ReuseTime.GetRandomValue();
        }

        private void OnDrawGizmos()
        {
            DrawGizmos(Color.yellow, 0.25f);
        }

        private void OnDrawGizmosSelected()
        {
            DrawGizmos(Color.yellow, 0.35f);
        }

        private void DrawGizmos(Color color, float radius)
        {
            Gizmos.color = color;
            Gizmos.DrawSphere(transform.position, radius);

            GizmoUtils.DrawArrowForGizmo(transform.position, transform.forward, 0.25f, 20);
        }
    }
}
