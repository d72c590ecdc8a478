/*
 * Pickup that, once taken, registers itself with the taker's attributes as an attribute modifier.
 */
using Game.RPG;
using System.Collections.Generic;
using UnityEngine;

namespace Game.Gameplay
{
    public class Booster : Pickup, IAttributeModifier
    {
        void IAttributeModifier.GetModifiers(List<AttributeData> list)
        {
          
        }

        protected override void OnTake(Agent owner)
        {
            base.OnTake(owner);
            owner.Attributes.Register(this);
        }
    }
}
