/*
 * A trigger that teleports the director's player to a random destination from its inspector list
 * whenever a player enters, and plays an activation sound through the scene frontend's audio
 * source. Null destinations are dropped at initialization, and nothing happens if none remain.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Gameplay
{
    public class TeleportZone : Trigger
    {
        [SerializeField] private TeleportPoint[] m_Destinations;

        [Header("Sounds")]
        [SerializeField] private AudioClip m_ActivatedSound;
        [SerializeField] private AudioClip m_RunningSound;

        private AudioSource m_Audio;

        private List<TeleportPoint> m_TeleportDestinations = new List<TeleportPoint>(8);

        protected override void OnInitialize()
        {
            base.OnInitialize();

            m_Audio = GetComponent<AudioSource>();
            // An AudioSource is needed on the same GameObject, because Play is called on it
            // directly.
            m_Audio.Play();

            m_TeleportDestinations.AddRangeNotNull(m_Destinations);
        }

        protected override void OnPlayerEnter(Player player)
        {
            base.OnPlayerEnter(player);

            TeleportPoint destination = GetRandomDestination();

            if (destination == null)
                return;

            GameplayDirector.Scene.Frontend.AudioSource.PlayOneShot(m_ActivatedSound);
            GameplayDirector.Player.TeleportTo(destination);
        }

        private TeleportPoint GetRandomDestination()
        {
            return m_TeleportDestinations.GetRandomElement();
        }
    }
}
