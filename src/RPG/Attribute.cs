/*
 * An attribute's Value is the sum of the AttributeData modifiers currently registered with it,
 * recomputed on every register and unregister. AttributeData is the serializable modifier record,
 * tying a settings ID to an amount and an optional duration.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Attributes;
using Game.Settings;
using Game.Gameplay;

namespace Game.RPG
{
    public class Attribute
    {
        private List<AttributeData> m_Data = new List<AttributeData>(4);

        public Attribute(AttributeSettings settings)
        {
            Settings = settings;
        }

        public EAttributeType Type { get { return Settings.AttributeType; } }
        public AttributeSettings Settings { get; private set; }
        public float Value { get; private set; }
        
        /// <summary>
        /// The duplicate check is by reference, so two separate records with equal fields both
        /// count.
        /// </summary>
        public void Register(AttributeData data)
        {
            if (m_Data.Contains(data))
            {
                return;
            }

            m_Data.Add(data);
            Calculate();
        }

        /// <summary>
        /// Recalculates even when the record was never registered, which leaves Value unchanged.
        /// </summary>
        public void Unregister(AttributeData data)
        {
            m_Data.Remove(data);
            Calculate();
        }

        /// <summary>
        /// Sums from zero on every call; records worth 2 and -0.5 give 1.5, and no records give 0.
        /// </summary>
        public float Calculate()
        {
            Value = 0;
            for(int i = 0; i < m_Data.Count; i++)
            {
                Value += m_Data[i].Value;
            }

            return Value;
        }
    }

    [System.Serializable]
    public sealed class AttributeData
    {
        [SettingsID(typeof(AttributeSettings))]
        public string AttributeID = string.Empty;

        public float Value = 0f;
        /// <summary>
        /// AttributeManager treats a positive Duration as a timed modifier and zero or less as
        /// permanent.
        /// </summary>
        public float Duration = 0f;
    }
}
