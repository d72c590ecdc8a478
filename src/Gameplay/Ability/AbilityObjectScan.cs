/*
 * Scan ability's visual object. It adds nothing to the base show, hide and timeout behaviour.
 */
namespace Game.Gameplay
{
	public class AbilityObjectScan : AbilityObject
	{
		protected override void OnActivate()
		{
			base.OnActivate();
		}

		protected override void OnDeactivate()
		{
			base.OnDeactivate();
		}
	}
}
