/*
 * Tags a field with a Type, which is given at construction and exposed read-only as SettingsType.
 */
using System;

namespace Game.Attributes
{
	[AttributeUsage(AttributeTargets.Field)]
	public class SettingsIDAttribute : Attribute
	{
		public Type SettingsType { get; private set; }

		public SettingsIDAttribute(Type settingsType)
		{
			SettingsType = settingsType;
		}
	}
}
