/*
 * Store screen listing in-app products. On open it either shows an error label when the purchase
 * manager reports an initialization failure, or refreshes each listed row from the manager's data
 * and shows the loading overlay while the manager is still loading. Purchase and restore requests
 * open an InformPlayerView dialog in waiting mode. Result handlers reconfigure that kind of dialog
 * with a success or failure message and update the matching row to its owned or price state. Rows
 * are matched to product data by Settings.ID.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

using Game.Localization;
using Game.Marketing;
using Game.Settings;

namespace Game.GUI
{
	public class InAppPuchasesView : View 
	{
		#region Variables

		private Button m_ButtonBack;
		private Button	m_ButtonRestore;
		
		RectTransform m_RectLoading;
		LocalizedText m_TextError;

		/// <summary>
		/// Holds the product rows that are compared with manager data by Settings.ID. The 8 is only
		/// an initial capacity.
		/// </summary>
		private List<InAppItem> m_GUIElements = new List<InAppItem>(8);

		#endregion

		#region Protected

		protected override void OnInitialize ()
		{
			base.OnInitialize();
		}

		protected override void OnOpen ()
		{
			base.OnOpen ();

			if( InAppPurchaseManager.Instance.IsInitFailure )
			{
				m_TextError.gameObject.SetActive( true );
			}
			else
			{
				m_TextError.gameObject.SetActive( false );
				RefreshProducts();
				m_RectLoading.gameObject.SetActive( InAppPurchaseManager.Instance.IsLoading );
			}
		}

		#endregion

		#region Private

		private void OnButtonBackClicked()
		{
			Frontend.Show<StartView>();
		}

		private void OnButtonRestoreClicked()
		{
			InformPlayerView dialog = Frontend.ShowDialog<InformPlayerView>();
			// isWaiting true hides the description and shows the spinner and a cancel button, as
			// set by InformPlayerView.SetIsWaiting.
			dialog.Configure( LocalizationManager.GetText(1107), string.Empty, isWaiting: true );
			InAppPurchaseManager.Instance.RefreshPurchases();
		}

		private void OnInitCompleted( bool success )
		{
			m_TextError.gameObject.SetActive( !success );
			// On failure both the error text and the loading overlay are shown. On success both
			// are hidden before the items are loaded.
			m_RectLoading.gameObject.SetActive( !success );

			if( success == false )
				return;

			List<IAPData> items = InAppPurchaseManager.Instance.Items;
			foreach( IAPData item in items )
			{
				OnItemLoaded( item );
			}
		}

		private void OnItemBuy( InAppItem item )
		{
			InformPlayerView dialog = Frontend.ShowDialog<InformPlayerView>();
			dialog.Configure( LocalizationManager.GetText(1102), string.Empty, isWaiting: true );

			InAppPurchaseManager.Instance.BuyItem( item.Settings );
		}

		private void OnItemBought( IAPData item, IAPOperationStatus status )
		{
			// Any status other than Fail counts as success and picks localization keys 1112/1113,
			// while Fail picks 1103/1114.
			int headerTextID 	= status != IAPOperationStatus.Fail ? 1112 : 1103;
			int descriptionTextID = status != IAPOperationStatus.Fail ? 1113 : 1114;
			
			InformPlayerView dialog = Frontend.ShowDialog<InformPlayerView>();
			dialog.Configure( LocalizationManager.GetText(headerTextID), LocalizationManager.GetText(descriptionTextID), isWaiting: false );
			
			if( status == IAPOperationStatus.Fail )
				return;
			
			// The row is looked up by product ID because the callback receives manager data, not
			// the GUI element.
			InAppItem guiElem = m_GUIElements.Find( obj => obj.Settings.ID == item.Settings.ID );
			guiElem.SetOwnedState();
		}

		private void OnItemRestored( IAPData item, IAPOperationStatus status )
		{
			int headerTextID 	  = status != IAPOperationStatus.Fail ? 1110 : 1108;
			int descriptionTextID = status != IAPOperationStatus.Fail ? 1111 : 1109;
			
			InformPlayerView dialog = Frontend.ShowDialog<InformPlayerView>();
			dialog.Configure( LocalizationManager.GetText(headerTextID), LocalizationManager.GetText(descriptionTextID), isWaiting: false );
			
			if( status == IAPOperationStatus.Fail )
				return;

			InAppItem guiElem = m_GUIElements.Find( obj => obj.Settings.ID == item.Settings.ID );
			SetItemState( guiElem, item );
		}

		private void OnItemLoaded( IAPData item )
		{
			InAppItem guiElem = m_GUIElements.Find( obj => obj.Settings.ID == item.Settings.ID );
			SetItemState( guiElem, item );
			m_RectLoading.gameObject.SetActive( false );
		}

		private void SetInitialStates()
		{
			// Becomes true if any product is not yet owned, and that keeps the overlay visible.
			bool isLoading = false;
			foreach( InAppItem guiElem in m_GUIElements )
			{
				guiElem.gameObject.SetActive( true );
				bool isItemBought = InAppPurchaseManager.Instance.IsItemBought( guiElem.Settings );
				if( isItemBought )
				{
					guiElem.SetOwnedState();
				}
				else
				{
					guiElem.SetLoadingState();
					isLoading = true;
				}
			}
			m_RectLoading.gameObject.SetActive( isLoading );
		}

		private void RefreshProducts()
		{
			foreach( InAppItem guiElem in m_GUIElements )
			{
				IAPData item = InAppPurchaseManager.Instance.GetItem( guiElem.Settings );
				// Products the manager has no data for keep their current row state.
				if( item == null )
					continue;
					
				SetItemState( guiElem, item );
			} 
		}

		private void SetItemState( InAppItem guiElement, IAPData data )
		{
			// An active store product is shown as owned, and otherwise its localized price string
			// is shown.
			if( data.StoreProduct.active )
			{
				guiElement.SetOwnedState();
			}
			else
			{
				StoreProduct storeProduct = data.StoreProduct;
				guiElement.SetPriceState( storeProduct.localizedPriceString );	
			}
		}

		#endregion
	}
}
