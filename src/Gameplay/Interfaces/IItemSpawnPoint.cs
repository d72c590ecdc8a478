/*
 * Describes where an item may appear: its allowed item ids, its position and rotation options, the
 * objects it switches on or off, and an effect.
 */
using UnityEngine;

namespace Game.Gameplay
{
	public interface IItemSpawnPoint
	{
		string[] AllowedItems { get; }

		Vector3 Position { get; }
		bool ForceSpawn { get; }
		bool IgnoreForwardRotation { get; }
		bool SyncRotation { get; }

		GameObject[] ToDeactivate { get; }
		GameObject[] ToActivate { get; }

		GameplayEffectData EffectData { get; }
	}
}
