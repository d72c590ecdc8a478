/*
 * Booster data filed under "Booster", holding a list of attribute modifiers.
 */
using Game.Attributes;
using Game.RPG;

namespace Game.Settings
{
	[SettingsCategory(CATEGORY)]
	public class BoosterSettings : Settings
	{
		public const string CATEGORY = "Booster";

		public AttributeData[] Modifiers;

		public override string Category { get { return CATEGORY; } }
	}
}
