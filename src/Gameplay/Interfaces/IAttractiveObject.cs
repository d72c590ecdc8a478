/*
 * A positioned object that an agent can be drawn to and inspect.
 */
using UnityEngine;

namespace Game.Gameplay
{
	public interface IAttractiveObject
	{
		Vector3 Position { get; }

		void Inspect(Agent agent);
	}
}
