/*
 * A Fact is one pooled memory entry an AI holds: what was perceived, who sent it, how far it may
 * be shared and how long it lives. Reset returns an entry to defaults for reuse, and Update copies
 * every field from another fact. IsSameType decides whether an incoming fact should overwrite an
 * existing entry rather than be added. The IsValid extension combines a null check with the
 * validity flag.
 */
using Game.Gameplay;
using System;
using UnityEngine;

namespace Game.Gameplay.AI
{
    public enum EFactType
    {
        TargetVisual,   // Looking at player
        TargetLost,     // Lost player from long watching
        TargetObject,   // Can't see player but heard noise
    }

    public class Fact
    {
        public EFactType Type;              // Visual target or other
        public float MaxDistance;            // Max distance to receive the fact
        public float Lifetime;              // Time to keep in memory (sec)
        public IAIEntity Sender;            // Who's sending the fact
        public Agent TargetVisual;           // Player target
        public IAttractiveObject TargetObject; // Object to inspect
        public Vector3 Position;               // Position to check
        /// <summary>
        /// Set once a fact has been handled; GetLastFactToInspect in FactsManager skips such facts.
        /// </summary>
        public bool IsInspected;
        /// <summary>
        /// Cleared when a newer visual or lost fact supersedes this one. Invalid facts are skipped
        /// by lookups but still age out by Lifetime.
        /// </summary>
        public bool IsValid = true;

        public void Reset()
        {
            this.Type = EFactType.TargetVisual;
            this.MaxDistance = 0f;
            this.Lifetime = 0f;
            this.Sender = null;
            this.TargetVisual = null;
            this.TargetObject = null;
            this.Position = Vector3.zero;
            IsValid = true;
            IsInspected = false;
        }

        /// <summary>
        /// Copies field by field, so a pooled instance takes another's content while the source can
        /// still go back to the pool.
        /// </summary>
        public void Update(Fact copyFrom)
        {
            this.Type = copyFrom.Type;
            this.MaxDistance = copyFrom.MaxDistance;
            this.Lifetime = copyFrom.Lifetime;
            this.Sender = copyFrom.Sender;
            this.TargetVisual = copyFrom.TargetVisual;
            this.TargetObject = copyFrom.TargetObject;
            this.Position = copyFrom.Position;
            this.IsValid = copyFrom.IsValid;
            this.IsInspected = copyFrom.IsInspected;
        }

        /// <summary>
        /// Facts match only with the same sender and type. Visual facts also need the same player,
        /// and object facts the same object. Lost facts from one sender always match, so each
        /// sender keeps a single lost fact that gets overwritten.
        /// </summary>
        public bool IsSameType(Fact other)
        {
            if (this.Sender != other.Sender) {
                return false;
            }

            if (this.Type != other.Type) {
                return false;
            }

            switch (this.Type) {
                case EFactType.TargetVisual:
                    return this.TargetVisual == other.TargetVisual;

                case EFactType.TargetLost:
                    return true;

                case EFactType.TargetObject:
                    return TargetObject == other.TargetObject;
            }

            return false;
        }
    }

    public static class FactExtensions
    {
        public static bool IsValid(this Fact @this)
        {
            // Lets callers test a possibly null fact in one call.
            return @this != null && @this.IsValid == true;
        }
    }
}
