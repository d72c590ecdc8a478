/*
 * Contract for an AI-driven entity: its config, sensors, owning agent, facts, targets and
 * blackboard, plus a timed alert.
 */
namespace Game.Gameplay.AI
{
    public interface IAIEntity
    {
		AIConfig AIConfig { get; }
		ComponentSensors Sensors { get; }

		Agent Owner { get; }

        FactsManager Facts { get; }
		TargetsManager Targets { get; }
		Blackboard Blackboard { get; }

		void SetAlert(float duration);
    }
}
