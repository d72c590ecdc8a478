/*
 * A HUD button that leaves click handling to its base class and polls the WeaponShoot input on
 * each update.
 */
using UnityEngine;

namespace Game.GUI
{
	public class HUDAttackControl : HUDButtonControl
	{
		protected override void OnButtonClicked()
		{
			base.OnButtonClicked();
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
			if (UnityEngine.Input.GetButtonDown("WeaponShoot"))
			{
			}
		}
	}
}
