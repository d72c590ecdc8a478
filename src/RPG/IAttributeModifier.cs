/*
 * A source that adds its attribute modifiers to a list supplied by the caller; movement speed is
 * the only attribute type.
 */
using System.Collections.Generic;

namespace Game.RPG
{
    public enum EAttributeType
    {
        MovementSpeed,
    }

	public interface IAttributeModifier
	{
		void GetModifiers(List<AttributeData> list);
	}
}
