/*
 * Runs one AI behaviour state at a time for an agent. OnInitialize builds a fixed list of states.
 * While the game is running, each update keeps the current state until it reports itself invalid,
 * then exits it and enters the highest-priority valid state. Priority is list position:
 * GetNextState scans from the last entry down, so the order of the Add calls decides which state
 * wins.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Game.Gameplay.AI
{
    public class AIStateMachine : AgentComponent
    {
        /// <summary>
        /// Readable name of the active state, or "None" when there is none. It is refreshed every
        /// update, even when the owner is missing or inactive.
        /// </summary>
        public string CurrentState;
        private AIState m_CurrentState;
        private AIState m_DefaultState;
        private List<AIState> m_States = new List<AIState>();
        
        public bool IsPursuitState => m_CurrentState is PursuitState;

        /// <summary>
        /// Exits the active state, cleans every state, then leaves no state active, so the next
        /// running update picks one afresh.
        /// </summary>
        public void Clean()
        {
            if (m_CurrentState != null)
            {
                m_CurrentState.ExitState();
            }
            for (int i = 0; i < m_States.Count; i++)
            {
                m_States[i].Clean();
            }
            m_CurrentState = null;
        }

        protected override void OnInitialize(Agent agent)
        {
            base.OnInitialize(agent);
            IAIEntity aiEntity = agent as IAIEntity;
            // Idle is both the lowest-priority entry and the fallback when no state is valid.
            // DisabledState, added last, is checked first.
            m_DefaultState = new IdleState(aiEntity);
            m_States.Add(m_DefaultState);
            m_States.Add(new PatrolState(aiEntity));
            m_States.Add(new EmoteState(aiEntity));
            m_States.Add(new SeekingState(aiEntity));
            m_States.Add(new AlertState(aiEntity));
            m_States.Add(new PursuitState(aiEntity));
            m_States.Add(new AttackState(aiEntity));
            m_States.Add(new CharmedState(aiEntity));
            m_States.Add(new DisabledState(aiEntity));
        }
        protected override void OnDeinitialize(Agent agent)
        {
            m_States.Clear();
            base.OnDeinitialize(agent);
        }
        protected override void OnSpawn(Agent agent)
        {
            base.OnSpawn(agent);
            Owner.NavMeshAgent.updatePosition = true;
            Owner.NavMeshAgent.updateRotation = true;
            Owner.NavMeshAgent.speed = agent.Settings.Speed;
        }
        protected override void OnUpdate(float deltaTime)
        {
            base.OnUpdate(deltaTime);
            CurrentState = m_CurrentState == null ? "None" : m_CurrentState.ToString();
            if (Owner == null)
            {
                return;
            }
            if (!Owner.isActiveAndEnabled)
            {
                return;
            }
            // While the game is paused, the nav agent is held still and no state is updated or
            // switched.
            if (!Owner.GameplayDirector.IsGameRunning)
            {
                Owner.NavMeshAgent.isStopped = true;
                return;
            }
            Owner.NavMeshAgent.isStopped = false;
            if (m_CurrentState == null)
            {
                m_CurrentState = GetNextState();
                m_CurrentState.EnterState();
            }
            if (!m_CurrentState.IsValid) {
                m_CurrentState.ExitState();
                m_CurrentState = GetNextState();
                m_CurrentState.EnterState();
            }
            m_CurrentState.Update(deltaTime);
        }
        /// <summary>
        /// Example: if AlertState and PursuitState are both valid, PursuitState is returned because
        /// it sits later in the list. The default is returned even when its own IsValid is false.
        /// </summary>
        private AIState GetNextState()
        {
            int index = m_States.Count;
            while (index-- > 0)
            {
                AIState state = m_States[index];
                if (state.IsValid)
                {
                    return state;
                }
            }
            return m_DefaultState;
        }
    }
}
