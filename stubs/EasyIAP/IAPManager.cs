// Stand-in for Gley Easy IAP's IAPManager (the plugin and the store are absent here): the billing answers unpaid. Every purchase fails;
// a restore fails unless a test made a product owned with SetOwnedForTest, then it reports that product restored.
using System.Collections.Generic;
using UnityEngine.Events;

public class IAPManager
{
	private static IAPManager s_Instance;

	private readonly List<ShopProductNames> m_OwnedForTest = new List<ShopProductNames>();

	private IAPManager()
	{
	}

	public static IAPManager Instance
	{
		get
		{
			if (s_Instance == null)
			{
				s_Instance = new IAPManager();
			}

			return s_Instance;
		}
	}

	public void BuyProduct(ShopProductNames productName, UnityAction<IAPOperationStatus, string, StoreProduct> completeMethod)
	{
		completeMethod?.Invoke(IAPOperationStatus.Fail, "Purchase failed: no store is available", null);
	}

	public void RestorePurchases(UnityAction<IAPOperationStatus, string, StoreProduct> productRestoredCallback)
	{
		if (productRestoredCallback == null)
		{
			return;
		}

		if (m_OwnedForTest.Count == 0)
		{
			productRestoredCallback(IAPOperationStatus.Fail, "No purchases to restore", null);
			return;
		}

		foreach (var product in m_OwnedForTest.ToArray())
		{
			var storeProduct = new StoreProduct { productName = product.ToString(), active = true };
			productRestoredCallback(IAPOperationStatus.Success, "Restore done", storeProduct);
		}
	}

	// Test hook only: the store account now owns this product.
	public void SetOwnedForTest(ShopProductNames product)
	{
		if (!m_OwnedForTest.Contains(product))
		{
			m_OwnedForTest.Add(product);
		}
	}
}
