/*
 * Agent data filed under "Agent": movement speeds, the melee weapon, chat icons and emote, and
 * ability IDs.
 */
using UnityEngine;

using Game.Gameplay;
using Game.Attributes;

namespace Game.Settings
{
	[SettingsCategory(CATEGORY)]
	public class AgentSettings : Settings
	{
		public const string CATEGORY = "Agent";

		public Agent Prefab;

		public float Speed = 2f;
		public float RunSpeed = 4f;
		public float CrouchSpeed;

		[Header("Weapon Settings")]

		[SettingsID(typeof(InventoryItemSettings))]
		public string MeleeWeaponID;

		[Header("Chat Settings")]
		public UnityEngine.Sprite[] ChatIcons;
		[SettingsID(typeof(EmoteSettings))]
		public string PlayerInBoxEmoteID;
		/// <summary>
		/// Defaults to a range of 120 to 300.
		/// </summary>
		public FloatRange EmoteReuseTime = new FloatRange(120f, 300f);

		[Header("Abilities")]
		[SettingsID(typeof(AbilitySettings))]
		public string[] Abilities;

		public override string Category { get { return CATEGORY; } }
	}

	/// <summary>
	/// GetAllCategories reads attributes without inheritance, so this class adds no category; its
	/// entries report "Agent" and are filed there.
	/// </summary>
	public class NPCSettings : AgentSettings
	{
	}
}
