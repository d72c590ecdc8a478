/*
 * Inspector-set tuning values for AI agents, grouped by header. The groups cover the charm effect,
 * animation parameter mapping, emote IDs, idle and patrol sounds, health, sight and hearing, fact
 * lifetimes, pursuit distances, and timing for idle, alert and seeking behaviour. The class holds
 * data only. Each FloatRange field carries a low and a high bound, such as 5 to 20 for
 * IdleDuration.
 */
using UnityEngine;
using Game.Settings;
using Game.Attributes;

namespace Game.Gameplay
{
    public class AIConfig : MonoBehaviour
    {
        [Header("Charmed")]
        public GameplayEffect CharmedEffect;

        [Header("Animation Mapping")]
        public AI.AnimParamMap AnimMapping;

        [Header("Emotes")]
        [SettingsID(typeof(EmoteSettings))]
        public string AlertEmoteID;
        [SettingsID(typeof(EmoteSettings))]
        public string AttackEmoteID;
        [SettingsID(typeof(EmoteSettings))]
        public string CharmedEmoteID;

        [Header("Sounds")]
        public Sounds IdleSounds;
        public Sounds PatrolSounds;

        [Header("Health")]
        public float MaxHealth = 100;

        [Header("Eyes")]
        public float SightRange = 20f;
        public float SightAngle = 45f;

        [Header("Ears")]
        public float HearingRange = 60f;

        [Header("Facts")]
        public float ReportTargetDistance = 20f;
        public float ReportTargetLostDistance = 20f;
        public float VisualTargetLifetime = 30;
        public float NoiseTargetLifetime = 30;

        [Header("Pursuit")]
        public float PursuitStopDistance = 1.5f;
        public float CatchRange = 2f;

        [Header("Idle")]
        public FloatRange IdleDuration = new FloatRange(5, 20);
        public FloatRange IdleLookAtDuration = new FloatRange(2, 5);
        public float IdleRotationSpeed = 100;

        [Header("Alert")]
        public FloatRange AlertDuration = new FloatRange(20, 40);
        public FloatRange AlertLookAtDuration = new FloatRange(5, 10);
        public FloatRange AlertGoToDuration = new FloatRange(5, 10);
        public FloatRange AlertSeekingRange = new FloatRange(3, 5);
        public float AlertRotationSpeed = 150;

        [Header("Seeking")]
        public float SuspicionChargeTime = 3;
        public float SuspicionDischargeTime = 5;

    }
}
