/*
 * Holds the game's attributes, currently only movement speed, and applies modifiers reported by
 * IAttributeModifier sources. Permanent modifiers go straight to their attribute. Timed ones are
 * also tracked as expirables that Update counts down and removes, with Booster.Added and
 * Booster.Removed messages sent along the way. Initialize must run before modifiers are
 * registered, since GetAttribute searches only the attributes it creates.
 */
using UnityEngine;
using System.Collections.Generic;
using Game.Settings;
using Game.Gameplay;

namespace Game.RPG
{
    public sealed class AttributeManager
    {
        /// <summary>
        /// Expiration holds the seconds left, counted down by Update.
        /// </summary>
        public class ExpirableData
        {
            public IAttributeModifier Owner = null;
            public AttributeData Data = null;
            public float Expiration = 0f;
        }

        private List<Attribute> m_Attributes = new List<Attribute>(4);
        /// <summary>
        /// Scratch buffer shared by Register and Unregister, cleared at the start of each call.
        /// </summary>
        private List<AttributeData> m_AttributeData = new List<AttributeData>(8);
        private List<ExpirableData> m_Expirables = new List<ExpirableData>(16);

        public bool IsInitialized { get; private set; }
        public Attribute MovementSpeed { get; private set; }
        public List<ExpirableData> Expirables { get { return m_Expirables; } }

        public void Initialize()
        {
            var settings = new List<AttributeSettings>(8);
            SettingsManager.GetCategory<AttributeSettings>(AttributeSettings.CATEGORY, settings);

            MovementSpeed = new Attribute(settings.Find(obj => obj.AttributeType == EAttributeType.MovementSpeed));
            m_Attributes.Add(MovementSpeed);

            IsInitialized = true;
        }

        /// <summary>
        /// A timed record is applied only when it became its own expirable. If an expirable with
        /// the same attribute ID and value already exists, its time is extended and this record is
        /// not registered again, so the sum does not double: +2 with 3 s left plus another +2 for 5
        /// s gives 8 s at +2.
        /// </summary>
        public void Register(IAttributeModifier modifier)
        {
            m_AttributeData.Clear();
            modifier.GetModifiers(m_AttributeData);

            for (int i = 0; i < m_AttributeData.Count; i++)
            {
                var data = m_AttributeData[i];
                var attribute = GetAttribute(m_AttributeData[i].AttributeID);

                if (data.Duration > 0)
                {
                    AddExpirableData(modifier, data);

                    if (!m_Expirables.Exists(obj => obj.Data == data))
                        continue;
                }

                attribute.Register(data);
            }
        }

        /// <summary>
        /// Removes every expirable holding this exact record, which sends Booster.Removed for each,
        /// before the attribute drops the record.
        /// </summary>
        public void Unregister(IAttributeModifier modifier)
        {
            m_AttributeData.Clear();
            modifier.GetModifiers(m_AttributeData);

            for (int i = 0; i < m_AttributeData.Count; i++)
            {
                var data = m_AttributeData[i];
                var attribute = GetAttribute(m_AttributeData[i].AttributeID);

                if (data.Duration > 0f)
                {
                    var count = m_Expirables.Count;
                    while (count-- > 0)
                    {
                        var expirable = m_Expirables[count];
                        if (expirable.Data != data)
                        {
                            continue;
                        }

                        RemoveExpirable(expirable);
                    }

                    m_Expirables.RemoveAll(obj => obj.Data == data);
                }

                attribute.Unregister(data);
            }
        }

        /// <summary>
        /// Walks backward because RemoveExpirable shortens the list. With 0.5 s left and a
        /// deltaTime of 0.6, Expiration reaches -0.1, the record leaves its attribute and the entry
        /// is removed.
        /// </summary>
        public void Update(float deltaTime)
        {
            var count = m_Expirables.Count;
            while (count-- > 0)
            {
                var data = m_Expirables[count];

                data.Expiration -= deltaTime;
                if(data.Expiration > 0f)
                {
                    continue;
                }

                var attribute = GetAttribute(data.Data.AttributeID);
                attribute.Unregister(data.Data);

                RemoveExpirable(data);
            }
        }

        /// <summary>
        /// Matches on settings ID and returns null when no attribute has that ID.
        /// </summary>
        private Attribute GetAttribute(string attributeID)
        {
            var count = m_Attributes.Count;
            while (count-- > 0)
            {
                var attribute = m_Attributes[count];
                if (attribute.Settings.ID == attributeID)
                {
                    return attribute;
                }
            }

            return null;
        }

        /// <summary>
        /// Matches on attribute ID and exact float value, regardless of owner; on a match it also
        /// adds the new duration to that entry's remaining time.
        /// </summary>
        private ExpirableData GetExpirableData(IAttributeModifier modifier, AttributeData data)
        {
            for (int i = 0; i < m_Expirables.Count; i++)
            {
                var expirable = m_Expirables[i];
                if (expirable.Data.AttributeID != data.AttributeID)
                {
                    continue;
                }

                if (expirable.Data.Value != data.Value)
                {
                    continue;
                }

                expirable.Expiration += data.Duration;
                return expirable;
            }

            return null;
        }

        private void RemoveExpirable(ExpirableData data)
        {
            m_Expirables.Remove(data);
            Messages.Send(MessageID.Booster.Removed, this, data);
        }

        /// <summary>
        /// Booster.Added is sent both for a new entry and for an extended one, with that entry as
        /// the parameter.
        /// </summary>
        private void AddExpirableData(IAttributeModifier modifier, AttributeData data)
        {
            var expirable = GetExpirableData(modifier, data);

            if (expirable == null)
            {
                expirable = new ExpirableData()
                {
                    Owner = modifier,
                    Data = data,
                    Expiration = data.Duration,
                };

                m_Expirables.Add(expirable);
            }

            Messages.Send(MessageID.Booster.Added, this, expirable);
        }
    }
}
