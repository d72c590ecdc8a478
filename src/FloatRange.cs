/*
 * Serializable float min/max pair that picks a random value with Unity's float Random.Range and
 * tests whether a value lies in the range, with both bounds included.
 */
using UnityEngine;

namespace Game
{
    [System.Serializable]
    public class FloatRange
    {
        public float Min = 0f;
        public float Max = 0f;

        public FloatRange()
        {
        }

        public FloatRange(float min, float max)
        {
            Min = min;
            Max = max;
        }

        public float GetRandomValue()
        {
            return Random.Range(Min, Max);
        }

        public bool IsInRange(float value)
        {
            return ((value >= Min) && (value <= Max));
        }
    }
}
