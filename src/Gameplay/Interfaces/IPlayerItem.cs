/*
 * An item the player can take and drop, identified by ItemID, that can be placed at a spawn point.
 */
using UnityEngine;

namespace Game.Gameplay
{
	public interface IPlayerItem
	{
		Transform Transform { get; }
		string ItemID { get; }
		bool UseSpawnSystem { get; }

		void Take(Player player);
		void Drop(Player player);

		void Spawn(ItemSpawnPoint spawnPoint);
	}
}
