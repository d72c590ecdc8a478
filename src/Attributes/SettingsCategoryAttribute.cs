/*
 * Tags a class with a category string, which is set once in the constructor and is read-only
 * afterwards.
 */
using System;

namespace Game.Attributes
{
	[AttributeUsage(AttributeTargets.Class)]
	public class SettingsCategoryAttribute : Attribute
	{
		public string Category { get; private set; }

		public SettingsCategoryAttribute(string category)
		{
			Category = category;
		}
	}
}
