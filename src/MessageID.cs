/*
 * Defines dotted string identifiers grouped by subject, plus a process-wide publish/subscribe hub
 * keyed by those strings. Subscribe creates an entry per identifier on first use and Send calls
 * every callback registered for that identifier. Nothing is delivered until Initialize has created
 * the hub, and Deinitialize drops every subscription.
 */
using System;
using System.Collections.Generic;

namespace Game
{
    /// <summary>
    /// Each identifier is its group's Root joined to a dotted suffix when the type initializes;
    /// Player.ItemTaken, for example, is "player.item.taken".
    /// </summary>
    public static class MessageID
    {
        /// <summary>
        /// Identifiers are matched by exact string equality, so two constants with the same text
        /// would reach the same subscribers.
        /// </summary>
        public static class Player
        {
            public static readonly string Root = "player";
            public static readonly string Initialized = Root + ".initialized";
            public static readonly string Spawned = Root + ".spawned";
            public static readonly string Respawned = Root + ".respawned";
            public static readonly string Paralyzed = Root + ".paralyzed";
            public static readonly string Catched = Root + ".catched";
            public static readonly string Despawned = Root + ".despawned";
            public static readonly string ItemTaken = Root + ".item.taken";
            public static readonly string ItemDropped = Root + ".item.dropped";
            public static readonly string InventoryItemTaken = Root + ".inventory.item.taken";
            public static readonly string InventoryItemRemoved = Root + ".inventory.item.removed";
            public static readonly string Busted = Root + ".busted";
            public static readonly string LivesChanged = Root + ".lives.changed";
        }

        public static class HUD
        {
            public static readonly string Root = "hud";
            public static readonly string PauseMenuRequest = Root + ".pausemenu.request";
            public static readonly string DropItemRequest = Root + ".dropitem.request";
        }

        public static class Weapon
        {
            public static readonly string Root = "weapon";
            public static readonly string Armed = Root + ".armed";
            public static readonly string Disarmed = Root + ".disarmed";
        }

        public static class Enemy
        {
            public static readonly string Root = "enemy";
            public static readonly string Spawned = Root + ".spawned";
            public static readonly string Despawned = Root + ".despaned";
            public static readonly string Attack = Root + ".attack";
            public static readonly string KnockedDown = Root + ".koncked.down";
            public static readonly string Reanimated = Root + ".reanimated";
        }

        public static class Game
        {
            public static readonly string Root = "game";
            public static readonly string Finished = Root + ".finished";
            public static readonly string Failed = Root + ".failed";
            public static readonly string Message = Root + ".message";
        }

        public static class HidingPlace
        {
            public static readonly string Root = "hidingPlace";
            public static readonly string AreaEnter = Root + ".area.enter";
            public static readonly string AreaLeave = Root + ".area.leave";
            public static readonly string PlayerEnter = Root + ".player.enter";
            public static readonly string PlayerLeave = Root + ".player.leave";
        }

        public static class InteractiveObject
        {
            public static readonly string Root = "interactiveObject";
            public static readonly string Enter = Root + ".enter";
            public static readonly string Leave = Root + ".leave";
            public static readonly string Activated = Root + ".activated";
        }

        public static class Pickup
        {
            public static readonly string Root = "pickup";
            public static readonly string Enter = Root + ".enter";
            public static readonly string Leave = Root + ".leave";
            public static readonly string Collected = Root + ".collected";
        }

        public static class Noise
        {
            public static readonly string Root = "noise";
            public static readonly string Appeared = Root + ".appeared";
        }

        public static class Trap
        {
            public static readonly string Root = "trap";
            public static readonly string Triggered = Root + ".triggered";
        }

        public static class Options
        {
            public static readonly string Root = "options";
            public static readonly string LookSensitivityChanged = Root + ".look.sensitivity.changed";
        }

        public static class Security
        {
            public static readonly string Root = "security";
            public static readonly string Deactivated = Root + ".deactivated";
        }

        public static class Radar
        {
            public static readonly string Root = "radar";
            public static readonly string Contact = Root + ".contact";
            public static readonly string ContactLost = Root + ".contact.lost";
            public static readonly string Disabled = Root + ".disabled";
        }

        public static class Ability
        {
            public static readonly string Root = "ability";
            public static readonly string Generated = Root + ".generated";
            public static readonly string Unlocked = Root + ".unlocked";
            public static readonly string Activated = Root + ".activated";
            public static readonly string Ready = Root + ".ready";
            public static readonly string Deactivated = Root + ".deactivated";
        }

        public static class Booster
        {
            public static readonly string Root = "booster";
            public static readonly string Added = Root + ".added";
            public static readonly string Removed = Root + ".removed";
        }

        public static class Secret
        {
            public static readonly string Root = "secret";
            public static readonly string Discovered = Root + ".discovered";
        }
    }

    /// <summary>
    /// A single static instance holds one entry per message identifier, and each entry holds a list
    /// of listener and callback pairs.
    /// </summary>
    public class Messages
    {
        /// <summary>
        /// Keeps the listener object only to identify the subscription when it is removed; delivery
        /// calls only the callback.
        /// </summary>
        private class ReceiverData
        {
            public object Receiver = null;
            public Action<object, object> Callback = null;

            public ReceiverData(object receiver, Action<object, object> callback)
            {
                Receiver = receiver;
                Callback = callback;
            }
        }

        /// <summary>
        /// Subscribers keep their subscription order, which is also the order of delivery.
        /// </summary>
        private class MessageData
        {
            public string MessageID = string.Empty;
            public List<ReceiverData> Subscribers = new List<ReceiverData>();

            public void Add(object subscriber, Action<object, object> callback)
            {
                Subscribers.Add(new ReceiverData(subscriber, callback));
            }

            /// <summary>
            /// Needs both the same listener and an equal delegate, and removes only the first
            /// match; a pair subscribed twice needs two unsubscribes.
            /// </summary>
            public void Remove(object subscriber, Action<object, object> callback)
            {
                var result = Subscribers.Find(obj => (obj.Receiver == subscriber)
                                                        && (callback == obj.Callback));
                if (result == null)
                {
                    return;
                }

                Subscribers.Remove(result);
            }
        }

        /// <summary>
        /// Null before Initialize and after Deinitialize; every public method returns without
        /// effect while it is null.
        /// </summary>
        private static Messages m_Instance = null;
        private List<MessageData> m_MessageData = null;

        private Messages()
        {
            // The capacity only preallocates room and places no limit on the number of
            // identifiers.
            m_MessageData = new List<MessageData>(128);
        }

        /// <summary>
        /// Calling this again replaces the hub and discards every existing subscription.
        /// </summary>
        public static void Initialize()
        {
            m_Instance = new Messages();
        }

        /// <summary>
        /// Sender and param go to each callback unchanged; an identifier that nobody has subscribed
        /// to is ignored.
        /// </summary>
        public static void Send(string messageID, object sender, object param = null)
        {
            if (m_Instance == null)
            {
                return;
            }

            var messageData = m_Instance.GetMessageData(messageID);
            if (messageData == null)
            {
                return;
            }

            var subscribers = messageData.Subscribers.ToArray(); // a receiver may unsubscribe while it is called
            for (int i = 0; i < subscribers.Length; i++)
            {
                // An exception thrown by a callback leaves this loop, so the subscribers after it
                // are not called for this message.
                subscribers[i].Callback(sender, param);
            }
        }

        /// <summary>
        /// Subscribing while the hub is absent is dropped silently and is not kept for a later
        /// Initialize.
        /// </summary>
        public static void Subscribe(string messageID, object listener, Action<object, object> onMessageReceived)
        {
            if (m_Instance == null)
            {
                return;
            }

            var messageData = m_Instance.GetMessageData(messageID);
            if (messageData == null)
            {
                messageData = new MessageData();
                messageData.MessageID = messageID;
                m_Instance.m_MessageData.Add(messageData);
            }

            // Duplicates are not checked, so the same pair subscribed twice is called twice per
            // Send.
            messageData.Add(listener, onMessageReceived);
        }

        public static void Unsubscribe(string messageID, object subscriber, Action<object, object> onMessageReceived)
        {
            if (m_Instance == null)
            {
                return;
            }

            var messageData = m_Instance.GetMessageData(messageID);
            if (messageData == null)
            {
                return;
            }

            // An identifier's entry stays in the list even after its last subscriber is removed.
            messageData.Remove(subscriber, onMessageReceived);
        }

        /// <summary>
        /// Clears all entries before dropping the instance, so callbacks are released even if
        /// something else still refers to the old hub.
        /// </summary>
        public static void Deinitialize()
        {
            if (m_Instance == null)
            {
                return;
            }

            if (m_Instance.m_MessageData == null)
                return;

            m_Instance.m_MessageData.Clear();

            m_Instance = null;
        }

        /// <summary>
        /// Linear scan by exact string comparison; returns null when no entry exists yet.
        /// </summary>
        private MessageData GetMessageData(string messageID)
        {
            for (int i = 0; i < m_MessageData.Count; i++)
            {
                var data = m_MessageData[i];
                if (data.MessageID == messageID)
                {
                    return data;
                }
            }

            return null;
        }
    }
}
