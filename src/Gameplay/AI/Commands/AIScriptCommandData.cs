/*
 * Serialized settings for one scripted AI step. Each command type reads only the fields it needs,
 * such as Destination and Speed for walking.
 */
using UnityEngine;

namespace Game.Gameplay.AI
{
    [System.Serializable]
    public class AIScriptCommandData
    {
        public ECommandType Type;
        public Transform Destination;
        public GameObject GameObject;
        public float Duration;
        public float Speed;
        public AudioClip Sound;
        public bool Is3DSound;
        public InteractiveObject Interaction;
        public bool IsOpen;
    }
}
