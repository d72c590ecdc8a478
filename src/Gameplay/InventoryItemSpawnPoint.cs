/*
 * Spawn point for inventory items whose data ItemSpawnManager reads only through IItemSpawnPoint.
 * A non-empty AllowedItems reserves it for those IDs, and an empty one makes it a common point.
 * SpawnManager places the items needed by interactive objects and the wishlist here, plus coins,
 * and a ForceSpawn point gets every listed item at once.
 */
using UnityEngine;

using Game.Attributes;

namespace Game.Gameplay
{
	public class InventoryItemSpawnPoint : SpawnPoint, IItemSpawnPoint
	{
		// INSPECTOR: -----------------------------------------------------------------

		[SettingsID(typeof(Settings.InventoryItemSettings))]
		[SerializeField] private string[] m_AllowedItems = default;
		[SerializeField] private GameObject[] m_ToDeactivate = default;
		[SerializeField] private GameObject[] m_ToActivate = default;
		[SerializeField] private bool m_ForceSpawn = default;
		[SerializeField] private bool m_IgnoreForwardRotation = default;
		[SerializeField] private bool m_SyncRotation = default;
		[SerializeField] GameplayEffectData m_EffectData = default;

		// PROPERTIES: ----------------------------------------------------------------
		string[] IItemSpawnPoint.AllowedItems => m_AllowedItems;
		Vector3 IItemSpawnPoint.Position => Position;
		bool IItemSpawnPoint.ForceSpawn => m_ForceSpawn;
		bool IItemSpawnPoint.IgnoreForwardRotation => m_IgnoreForwardRotation;
		bool IItemSpawnPoint.SyncRotation => m_SyncRotation;
		GameObject[] IItemSpawnPoint.ToDeactivate => m_ToDeactivate;
		GameObject[] IItemSpawnPoint.ToActivate => m_ToActivate;
		GameplayEffectData IItemSpawnPoint.EffectData => m_EffectData;
	}
}
