/*
 * Ability data filed under the "Ability" category, which SettingsManager loads from
 * "Settings/Settings_Abilitys".
 */
using Game.Attributes;
using Game.Gameplay;
using UnityEngine;

namespace Game.Settings
{
	[SettingsCategory(CATEGORY)]
	public class AbilitySettings : Settings
	{
		public const string CATEGORY = "Ability";

		public EAbility Type;
		public float Duration;
		public float Cooldown;
		public float Range;
		[SettingsID(typeof(InventoryItemSettings))]
		public string ItemID;
		public AbilityObject Prefab;

		public AudioClip ActivationSound;

		/// <summary>
		/// Must match CATEGORY, because SettingsManager files each entry under this value.
		/// </summary>
		public override string Category { get { return CATEGORY; } }
	}
}
