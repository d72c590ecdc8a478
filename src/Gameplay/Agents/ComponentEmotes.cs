/*
 * Drives an agent's emotes: the agent claims an EmotePoint, Activate shows a rotating set of icons
 * on the HUD and starts a duration and a reactivation timer, and Deactivate releases the point and
 * hides the HUD. OnUpdate counts both timers down and, once per second, takes the chat icons off
 * the HUD when none of the grouped neighbours is at an emote point. A point must be claimed before
 * Activate or CreateGroup, since both read its data.
 */
using Game.Settings;
using UnityEngine;
using System.Collections.Generic;

namespace Game.Gameplay
{
    public class ComponentEmotes : AgentComponent
    {
        private const float NEIGHBOUR_CHECK_INTERVAL = 1f;
        
        public float ReactivationTime { get; private set; }
        public float Duration { get; private set; }
        /// <summary>
        /// Ready only with no claimed point and the reactivation timer run out; that timer covers
        /// the emote duration plus a reuse delay.
        /// </summary>
        public bool IsReady => EmotePoint == null && ReactivationTime <= 0;
        public EmotePoint EmotePoint
        {
            get => m_EmotePoint;
            set => SetEmotePoint(value);
        }
        
        private List<EmotePoint> m_Used = new List<EmotePoint>(8);
        private EmoteHUDControl m_HUDControl;
        private EmotePoint m_EmotePoint;
        private List<Sprite> m_Icons = new List<Sprite>(8);
        private List<Agent> m_Neighbours = new List<Agent>(4);
        private float m_NeighbourCheckTime;
        
        /// <summary>
        /// Does nothing without a claimed point. The emote's own icon is inserted at index 0 after
        /// the shuffle, so it always comes first and the point's and owner's chat icons follow in
        /// random order.
        /// </summary>
        public void Activate()
        {
            if (EmotePoint == null) return;

            var emoteSettings = SettingsManager.GetSettings<EmoteSettings>(EmotePoint.Data.EmoteID);
            
            m_Icons.Clear();
            
            m_Icons.AddRangeNotNull(EmotePoint.Data.Icons);
            m_Icons.AddRangeNotNull(Owner.Settings.ChatIcons);
            m_Icons.Shuffle();
            
            m_Icons.Insert(0, emoteSettings.Icon);
            
            m_HUDControl.Show(m_Icons, EmotePoint.Data.IconSwitchInterval);
            
            SetTimers();
            
            // Cleared before the manager fills it, so a group from an earlier emote is not carried
            // over.
            m_Neighbours.Clear();
            Owner.GameplayDirector.EmotesManager.TryCreateGroupOfNeighbours(EmotePoint, m_Neighbours);
        }

        /// <summary>
        /// Copies the group without this agent and restarts the timers; SetTimers reads
        /// EmotePoint.Data, so a point must already be claimed.
        /// </summary>
        public void CreateGroup(List<Agent> neighbours)
        {
            m_Neighbours.Clear();
            foreach (var neighbour in neighbours)
            {
                if (neighbour == Owner) continue;
                m_Neighbours.Add(neighbour);
            }

            SetTimers();
        }
        
        public void Deactivate()
        {
            // Setting null unregisters the point, which starts that point's own reuse cooldown.
            EmotePoint = null;
            m_HUDControl.Hide();
            m_Icons.Clear();
            m_Neighbours.Clear();
        }
        
        public bool IsValid(EmotePoint point)
        {
            return EmotePoint == null && !m_Used.Contains(point);
        }
        
        public void ShowEmote(string emoteID)
        {
            var emote = SettingsManager.GetSettings<EmoteSettings>(emoteID);
            // With no settings for the ID, nothing is shown or played.
            if (emote == null) return;
            
            m_HUDControl.Show(emote.Icon);
            PlayEmoteSound(emote);
        }
        
        public void HideEmote()
        {
            SetProgress(0);
            m_HUDControl.Hide();
        }
        
        public void SetProgress(float progress)
        {
            m_HUDControl.SetProgress(progress);
        }

        protected override void OnInitialize(Agent agent)
        {
            base.OnInitialize(agent);

            m_HUDControl = GetComponentInChildren<EmoteHUDControl>(true);
            m_HUDControl.Initialize();

            // IsReady needs ReactivationTime at zero, so the first emote waits a random reuse
            // delay.
            ReactivationTime = Owner.Settings.EmoteReuseTime.GetRandomValue();
        }

        protected override void OnSpawn(Agent agent)
        {
            base.OnSpawn(agent);
            m_HUDControl.Hide();
        }

        protected override void OnRespawned(Agent agent)
        {
            base.OnRespawned(agent);
            m_HUDControl.Hide();
        }

        protected override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);

            // Timers only count down while positive, so they stop at most one frame's delta below
            // zero.
            if (Duration > 0) Duration -= deltaTime;
            if (ReactivationTime > 0) ReactivationTime -= deltaTime;
            
            UpdateNeighbours(deltaTime);
        }

        private void SetEmotePoint(EmotePoint emotePoint)
        {
            // A non-null value claims the point for the owner; null releases the current point,
            // and null with no current point does nothing.
            if (emotePoint != null)
            {
                m_EmotePoint = emotePoint;
                m_EmotePoint.Register(Owner);

                return;
            }

            if (m_EmotePoint == null) return;
            
            m_EmotePoint.Unregister();
            m_EmotePoint = null;
        }

        private void SetTimers()
        {
            Duration = EmotePoint.Data.Duration.GetRandomValue(); 
            // Example: a duration of 3 s and a reuse time of 5 s give 8, so the agent can't emote
            // again until 5 s after this emote ends.
            ReactivationTime = Duration + Owner.Settings.EmoteReuseTime.GetRandomValue(); 
        }

        private void UpdateNeighbours(float deltaTime)
        {
            m_NeighbourCheckTime -= deltaTime;

            if (m_NeighbourCheckTime > 0) return;
            m_NeighbourCheckTime = NEIGHBOUR_CHECK_INTERVAL;
            
            if (m_Neighbours.IsEmpty()) return;
            
            var chatIcons = Owner.Settings.ChatIcons;
            if (chatIcons.IsEmpty()) return;

            bool hasNeighbourStarted = false;
            
            for (int i = 0; i < m_Neighbours.Count; i++)
            {
                var neighbour = m_Neighbours[i];
                if (neighbour.Emotes.EmotePoint != null)
                {
                    hasNeighbourStarted = true;
                    break;
                }
            }

            // When the group exists but no neighbour has claimed a point, the owner's chat icons
            // are removed from the HUD.
            if (!hasNeighbourStarted)
            {
                m_HUDControl.RemoveIcons(Owner.Settings.ChatIcons);
                return;
            }
        }

        private void PlayEmoteSound(EmoteSettings settings)
        {
            if (Owner.AudioEmotes == null) return;
            
            var clip = settings.Sounds.Clips.GetRandomElement();
            Owner.Speaker.Speak(clip);
        }
    }
}
