/*
 * Attribute data, filed under "Attribute", that holds one attribute type.
 */
using Game.Attributes;
using Game.RPG;
using UnityEngine;

namespace Game.Settings
{
	[SettingsCategory(CATEGORY)]
	public class AttributeSettings : Settings
	{
		public const string CATEGORY = "Attribute";

		public EAttributeType AttributeType;

		public override string Category { get { return CATEGORY; } }
	}
}
