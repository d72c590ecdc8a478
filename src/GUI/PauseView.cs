/*
 * Pause dialog: it pauses gameplay while open and shows the wish list and inventory controls. On
 * close it hides them and unpauses; the close button just closes the view.
 */
namespace Game.GUI
{
	using UnityEngine.UI;

	public class PauseView: View
	{
		// Fields

		private Button m_ButtonClose;
		private HUDWishListControl m_WishList;
		private InventoryControl m_Inventory;

		// Methods

		protected override void OnInitialize()
		{
			base.OnInitialize();

			m_ButtonClose = this.GetComponentInChildren<Button>("ButtonClose", true);
			m_WishList = this.GetComponentInChildren<HUDWishListControl>(true);
			m_Inventory = this.GetComponentInChildren<InventoryControl>(true);

			m_ButtonClose.onClick.AddListener(this.OnButtonCloseClicked);
		}

		protected override void OnOpen()
		{
			this.Frontend.GameplayDirector.Pause(true);
			base.OnOpen();

			m_WishList.Show();
			m_Inventory.Show();
		}

		protected override void OnClose()
		{
			// Teardown mirrors OnOpen in reverse: the controls are hidden first, then gameplay is
			// unpaused.
			m_Inventory.Hide();
			m_WishList.Hide();

			this.Frontend.GameplayDirector.Pause(false);
			base.OnClose();
		}

		private void OnButtonCloseClicked()
		{
			this.Close();
		}
	}
}
