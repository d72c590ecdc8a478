/*
 * Scripted step that acts on Data.Interaction when activated. Openable objects are forced open or
 * closed to match Data.IsOpen, and any other object gets a remote interaction from the agent.
 */
using UnityEngine;

namespace Game.Gameplay.AI
{
    public class AIScriptCommandInteract : AIScriptCommand
    {
        public override ECommandType Type => ECommandType.Interact;

        protected override void OnActivate()
        {
            base.OnActivate();
            if (!TryOpenableInteraction())
            {
                Data.Interaction.RemoteInteraction(Owner);
            }
        }
        /// <summary>
        /// Returns true whenever the object is openable, even when nothing changed, so the remote
        /// interaction is skipped for it.
        /// </summary>
        private bool TryOpenableInteraction()
        {
            OpenableInteractiveObject openable = Data.Interaction as OpenableInteractiveObject;
            if (openable == null)
            {
                return false;
            }
            if (openable.IsOpen == Data.IsOpen)
            {
                return true;
            }
            if (Data.IsOpen)
            {
                openable.ForceOpen();
            }
            else
            {
                openable.ForceClose();
            }
            return true;
        }
    }
}
