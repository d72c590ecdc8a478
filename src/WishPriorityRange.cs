/*
 * Serializable range of wish priorities that picks a random priority between the bounds and tests
 * membership, with both ends included.
 */
using Game.Settings;
using UnityEngine;

namespace Game
{
    [System.Serializable]
    public class WishPriorityRange
    {
        public EWishPriority Min = EWishPriority.Low;
        public EWishPriority Max = EWishPriority.Low;

        public WishPriorityRange()
        {
        }

        public WishPriorityRange(EWishPriority min, EWishPriority max)
        {
            Min = min;
            Max = max;
        }

        public EWishPriority GetRandomValue()
        {
            // Draws over the underlying integers, adding one because the upper bound is left out;
            // Low to Low always gives Low.
            return (EWishPriority)Random.Range((int)Min, (int)Max + 1);
        }

        public bool IsInRange(EWishPriority priority)
        {
            // Enum comparison uses the underlying integer values, so the result follows the order
            // in which the enum's values are numbered.
            return ((priority >= Min) && (priority <= Max));
        }
    }
}
