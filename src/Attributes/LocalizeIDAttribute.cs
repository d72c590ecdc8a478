/*
 * Marks a field; it carries no data and applies to fields only.
 */
using System;

namespace Game.Attributes
{
	[AttributeUsage(AttributeTargets.Field)]
	public class LocalizeIDAttribute : Attribute
	{
	}
}
