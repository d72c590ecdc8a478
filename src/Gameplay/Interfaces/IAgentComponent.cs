/*
 * Lifecycle hooks an agent calls on each of its components, from initialization and spawning
 * through respawn and per-frame update.
 */
namespace Game.Gameplay
{
	public interface IAgentComponent
	{
		void Initialize(Agent agent);
		void Deinitialize(Agent agent);

		void Spawn(Agent agent);
		void Despawn(Agent agent);

		void Respawn(Agent agent);
		void Respawned(Agent agent);

		void Update(float deltaTime);
	}
}
