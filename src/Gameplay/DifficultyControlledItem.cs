/*
 * Shows or hides this object depending on whether the current difficulty falls inside an inclusive
 * min-max range.
 */
using UnityEngine;

namespace Game.Gameplay
{
    public class DifficultyControlledItem : BaseBehaviour
    {
        [SerializeField]
        private EDifficulty m_MinDifficulty;

        [SerializeField]
        private EDifficulty m_MaxDifficulty;

        public void SetDifficulty(Game.Settings.DifficultySettings difficulty)
        {
            var index = (int)difficulty.Type;
            // Enum values are compared as integers, so with min 1 and max 2 only difficulties 1
            // and 2 stay active.
            var active = (index >= (int)m_MinDifficulty && index <= (int)m_MaxDifficulty);
            SetActive(active);
        }
    }
}
