/*
 * Runs an agent's scripted command list. On initialize it builds one reusable instance of each
 * command kind. On spawn it copies the spawn point's command data. Each update it advances the
 * current command until that command reports finished, then deactivates it and activates the next
 * data entry. Commands are matched to data by Type, so each kind has a single shared instance that
 * is re-activated with new data. When no further entry yields a command, the current command
 * becomes null and updates do nothing.
 */
using Game.Gameplay.AI;
using System.Collections.Generic;

namespace Game.Gameplay.AI
{
    public class AIScriptCommandManager : AgentComponent
    {
        /// <summary>
        /// Null when no command is running; IsRunning is derived from this.
        /// </summary>
        private AIScriptCommand m_CurrentCommand;
        private List<AIScriptCommand> m_AvailableCommands = new List<AIScriptCommand>();
        private List<AIScriptCommandData> m_CommandData = new List<AIScriptCommandData>(16);

        public bool IsRunning => m_CurrentCommand != null;

        #region Methods: AgentComponent

        protected override void OnInitialize(Agent agent)
        {
            base.OnInitialize(agent);

            this.m_AvailableCommands.Add(new AIScriptCommandIdle());
            this.m_AvailableCommands.Add(new AIScriptCommandWalkTo());
            this.m_AvailableCommands.Add(new AIScriptCommandDead());
            this.m_AvailableCommands.Add(new AIScriptCommandDespawn());
            this.m_AvailableCommands.Add(new AIScriptCommandInteract());
            this.m_AvailableCommands.Add(new AIScriptCommandRotateTo());
            this.m_AvailableCommands.Add(new AIScriptCommandWait());
            this.m_AvailableCommands.Add(new AIScriptCommandActivateObject());
            this.m_AvailableCommands.Add(new AIScriptCommandDeactivateObject());

            foreach (AIScriptCommand command in this.m_AvailableCommands)
            {
                command.Initialize(agent);
            }
        }

        protected override void OnSpawn(Agent agent)
        {
            base.OnSpawn(agent);

            this.m_CommandData.Clear();
            // The cast expects an NPCSpawnPoint. The list is refilled on every spawn, so a
            // respawned agent starts from the spawn point's command list again.
            this.m_CommandData.AddRange((agent.SpawnPoint as NPCSpawnPoint).Commands);

            m_CurrentCommand = this.ActivateCommand(this.m_CommandData.GetFirstOrDefault(true));
        }

        protected override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);

            if (this.m_CurrentCommand == null)
            {
                return;
            }

            if (!this.m_CurrentCommand.IsFinished)
            {
                this.m_CurrentCommand.Update(UnityEngine.Time.deltaTime);
                return;
            }

            this.m_CurrentCommand.Deactivate();
            // The finished command is deactivated before the next entry is activated. A null entry
            // or an unmatched type yields null, which stops further updates.
            this.m_CurrentCommand = ActivateCommand(this.m_CommandData.GetFirstOrDefault(true));
        }

        #endregion

        #region Methods: private

        /// <summary>
        /// Linear search by Type over the fixed instances: the first match is activated with data
        /// and returned. Null data or a type with no registered command gives null.
        /// </summary>
        private AIScriptCommand ActivateCommand(AIScriptCommandData data)
        {
            if (data == null)
            {
                return null;
            }

            for (int i = 0; i < this.m_AvailableCommands.Count; i++)
            {
                AIScriptCommand command = this.m_AvailableCommands[i];

                if (command.Type == data.Type)
                {
                    command.Activate(data);
                    return command;
                }
            }

            return null;
        }

        #endregion
    }
}
