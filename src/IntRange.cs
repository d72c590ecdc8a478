/*
 * Serializable integer range that picks a random value and tests whether a value lies in the
 * range, with both bounds included.
 */
using UnityEngine;

namespace Game
{
    [System.Serializable]
    public class IntRange
    {
        public int Min = 0;
        public int Max = 0;

        public IntRange()
        {
        }

        public IntRange(int min, int max)
        {
            Min = min;
            Max = max;
        }

        public int GetRandomValue()
        {
            // Unity's integer Random.Range leaves out its upper bound, so adding one lets Max come
            // up; Min 1 and Max 3 give 1, 2 or 3.
            return Random.Range(Min, Max + 1);
        }

        public bool IsInRange(int value)
        {
            return ((value >= Min) && (value <= Max));
        }
    }
}
