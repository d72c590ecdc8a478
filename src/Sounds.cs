/*
 * A serializable array of audio clips, kept as a single field.
 */
using System;
using UnityEngine;

namespace Game
{
    [Serializable]
    public class Sounds
    {
        public AudioClip[] Clips = null;
    }
}
