/*
 * Per-agent AI data holding a charm countdown and its decoy. Update clamps CharmTime down to zero,
 * and the update after it reaches zero clears Decoy. For example, 0.1 left with a 0.3 step gives
 * 0, and Decoy is dropped on the next update.
 */
using UnityEngine;

namespace Game.Gameplay.AI
{
    public class Blackboard
    {
        public float CharmTime;
        public AbilityObjectDecoy Decoy;

        public bool IsCharmed => CharmTime > 0;

        public void Reset()
        {
            CharmTime = 0;
            Decoy = null;
        }
        public void Update(float deltaTime)
        {
            UpdateCharm(deltaTime);
        }
        private void UpdateCharm(float deltaTime)
        {
            if (CharmTime == 0)
            {
                Decoy = null;
                return;
            }
            CharmTime = Mathf.Max(0, CharmTime - deltaTime);
        }
    }
}
