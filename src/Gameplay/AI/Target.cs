using UnityEngine;

namespace Game.Gameplay.AI
{
    // What the enemy is after now (TargetsManager fills it every update from the eyes and the facts).
    public class Target
    {
        public ETargetType Type;                  // None, Agent (seen or reported), Object (noise), Position (where the agent was lost)
        public Agent Agent;                       // Agent: the agent; Position: the agent that was lost there (null for a decoy)
        public IAttractiveObject AttractiveObject; // Object: what made the noise
        public Vector3 Position;                  // Where to go
        public IAIEntity Sender;                  // Who reported the fact (null when the own eyes see the agent)

        /// <summary>
        /// Resets every field so a target rebuilt from one fact carries nothing over from the
        /// previous update.
        /// </summary>
        public void Clear()
        {
            this.Type = ETargetType.None;
            this.Agent = null;
            this.AttractiveObject = null;
            this.Position = Vector3.zero;
            this.Sender = null;
        }
    }
}
