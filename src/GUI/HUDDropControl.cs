/*
 * A drop button that, when clicked, sends a DropItemRequest message with itself as sender and no
 * data.
 */
namespace Game.GUI
{
	public class HUDDropControl : HUDButtonControl
	{
		protected override void OnButtonClicked()
		{
			base.OnButtonClicked();
			Messages.Send(MessageID.HUD.DropItemRequest, this, null);
		}

		protected override void OnUpdate()
		{
			base.OnUpdate();
		}
	}
}
