/*
 * Scripted step that marks itself finished at once. The NPC is handed to the spawn manager for
 * despawning only when Deactivate runs afterward.
 */
using UnityEngine;

namespace Game.Gameplay.AI
{
    public class AIScriptCommandDespawn : AIScriptCommand
    {
        public override ECommandType Type => ECommandType.Despawn;

        protected override void OnActivate()
        {
            base.OnActivate();
            IsFinished = true;
        }
        protected override void OnDeactivate()
        {
            base.OnDeactivate();
            Owner.GameplayDirector.SpawnManager.DespawnNPC(Owner as NPC);
        }
    }
}
