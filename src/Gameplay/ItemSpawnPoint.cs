/*
 * Spawn point for wish items, the type SpawnManager.SpawnItem uses for any settings that are not
 * InventoryItemSettings. It exposes part of its data publicly, and ItemSpawnManager reads all of
 * it through IItemSpawnPoint. An empty AllowedItems makes it a common point, and a non-empty list
 * reserves it for those IDs.
 */
using Game.Attributes;

using UnityEngine;

namespace Game.Gameplay
{
	public class ItemSpawnPoint : SpawnPoint, IItemSpawnPoint 
	{
		// INSPECTOR: -----------------------------------------------------------------

		[SettingsID(typeof(Settings.ItemSettings))]
		[SerializeField] private string[] m_AllowedItems = default;
		[SerializeField] private GameObject[] m_ToDeactivate = default;
		[SerializeField] private GameObject[] m_ToActivate = default;
		[SerializeField] private Transform m_ParentOverride = default;
		[SerializeField] private bool m_IsShiningAfterSpawn = default;
		[SerializeField] private bool m_ForceSpawn = default;
		[SerializeField] private bool m_IgnoreForwardRotation = default;
		[SerializeField] private bool m_SyncRotation = default;
		[SerializeField] GameplayEffectData m_EffectData = default;

		// PROPERTIES: ----------------------------------------------------------------
		public Transform ParentOverride => m_ParentOverride;
		public string[] AllowedItems => m_AllowedItems;
		public bool IsShiningAfterSpawn => m_IsShiningAfterSpawn;
		public bool ForceSpawn => m_ForceSpawn;
		public GameObject[] ToDeactivate => m_ToDeactivate;
		/// <summary>
		/// Half the base gizmo radius of 0.2.
		/// </summary>
		protected override float GizmoRadius => 0.1f;

		// EXPLICIT INTERFACES: -------------------------------------------------------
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
