/*
 * Holds serialized movement audio for one surface: a surface ID plus separate clip sets for
 * walking, running and stealth, each exposed read-only as a plain clip array.
 */
using System;
using UnityEngine;

namespace Game.Gameplay
{
    [Serializable]
    public class SurfaceData
    {
        [SerializeField] private string m_SurfaceID;

        [SerializeField] private Sounds m_Walk;
        [SerializeField] private Sounds m_Run;
        [SerializeField] private Sounds m_Stealth;

        public string SurfaceID
        {
            get { return m_SurfaceID; }
        }

        public Sounds WalkSounds
        {
            get { return m_Walk; }
        }
        public Sounds RunSounds
        {
            get { return m_Run; }
        }
        public Sounds StealthSounds
        {
            get { return m_Stealth; }
        }

        [Serializable]
        public class Sounds
        {
            public AudioClip[] Clips;
        }
    }


}
