/*
 * Tracks in-app products in a lazily created single instance and stores ownership in UserSettings.
 * Purchases and restores go to IAPManager, whose callbacks land here. Each callback maps a store
 * product to IAPItemSettings named "IAP." plus the product name, then raises ItemBought,
 * ItemRestored or InitCompleted. Products with no matching settings come out as null items.
 */
using System.Collections.Generic;
using Game.Settings;

namespace Game.Marketing
{
    /// <summary>
    /// Pairs a product's game settings with the store product it was loaded from.
    /// </summary>
    public class IAPData
    {
        public IAPItemSettings Settings = null;
        public StoreProduct StoreProduct = null;

        public IAPData(IAPItemSettings settings, StoreProduct product)
        {
            Settings = settings;
            StoreProduct = product;
        }
    }

    /// <summary>
    /// The private constructor means Instance is the only way to get this object.
    /// </summary>
    public class InAppPurchaseManager
    {
        public System.Action<IAPData, IAPOperationStatus> ItemRestored = null;
        public System.Action<IAPData, IAPOperationStatus> ItemBought = null;
        public System.Action<bool> InitCompleted = null;
        public bool IsInitFailure { get; private set; } = false;

        public List<IAPData> Items { get { return m_Items; } }
        public bool IsLoading { get; private set; } = false;

        private bool m_IsInitialized = false;
        private List<IAPData> m_Items = new List<IAPData>(4);
        private static InAppPurchaseManager m_Instance = null;

        private InAppPurchaseManager()
        {
        }

        public static InAppPurchaseManager Instance
        {
            get
            {
                if(m_Instance == null)
                {
                    m_Instance = new InAppPurchaseManager();
                }

                return m_Instance;
            }
        }

        public void Initialize()
        {
            if(m_IsInitialized)
            {
                return;
            }

            // Sets only the flag; a later call returns early until OnInitCompleted reports failure
            // and clears it.
            m_IsInitialized = true;
        }

        public void RefreshPurchases()
        {
            IAPManager.Instance.RestorePurchases(OnPurchasesRestored);
        }

        public void BuyItem(IAPItemSettings settings)
        {
            IAPManager.Instance.BuyProduct(settings.ProductName, OnItemBought);
        }

        /// <summary>
        /// Matches on settings ID rather than reference and returns null when the product was not
        /// loaded.
        /// </summary>
        public IAPData GetItem(IAPItemSettings settings)
        {
            foreach (var item in m_Items)
            {
                if (item.Settings.ID == settings.ID)
                {
                    return item;
                }
            }

            return null;
        }

        /// <summary>
        /// Reads the flag stored in UserSettings, so the answer does not depend on m_Items having
        /// been loaded.
        /// </summary>
        public bool IsItemBought(IAPItemSettings settings)
        {
            return UserSettings.GetHasIAP(settings);
        }

        private void OnItemBought(IAPOperationStatus status, string message, StoreProduct product)
        {
            // On failure, listeners get a null item together with the Fail status.
            if (status == IAPOperationStatus.Fail)
            {
                ItemBought.SafeInvoke(null, status);
                return;
            }

            // ItemBought is still raised with the store's status when no settings match and the
            // item is null.
            var item = ProductBought(product);
            ItemBought.SafeInvoke(item, status);
        }

        private void OnInitCompleted(IAPOperationStatus status, string message, List<StoreProduct> products)
        {
            IsLoading = false;
            if (status == IAPOperationStatus.Fail)
            {
                // Clearing m_IsInitialized lets the next Initialize call run instead of returning
                // early.
                IsInitFailure = true;
                m_IsInitialized = false;
                InitCompleted.SafeInvoke(false);

                return;
            }

            IsInitFailure = false;
            LoadProducts(products);
            InitCompleted.SafeInvoke(true);
        }

        /// <summary>
        /// Listeners are told before the list is updated, and a product that is already listed
        /// under the same settings ID is not added twice.
        /// </summary>
        private void OnPurchasesRestored(IAPOperationStatus status, string message, StoreProduct product)
        {
            if (status == IAPOperationStatus.Fail)
            {
                ItemRestored.SafeInvoke(null, status);
                return;
            }

            var item = LoadProduct(product);
            ItemRestored.SafeInvoke(item, status);

            if (item == null)
            {
                return;
            }

            if (m_Items.Exists(obj => obj.Settings.ID == item.Settings.ID))
            {
                return;
            }

            m_Items.Add(item);
        }

        private void LoadProducts(List<StoreProduct> products)
        {
            // Rebuilds the list from scratch, dropping products that have no settings.
            m_Items.Clear();

            foreach (var product in products)
            {
                var item = LoadProduct(product);
                if (item == null)
                {
                    continue;
                }

                m_Items.Add(item);
            }
        }

        private IAPData LoadProduct(StoreProduct product)
        {
            var settings = LoadSettings(product);
            if (settings == null)
            {
                return null;
            }

            // Only ever sets the owned flag to true; an inactive product leaves any stored flag
            // unchanged.
            if(product.active)
            {
                UserSettings.SetIAP(settings, true);
            }

            return new IAPData(settings, product);
        }

        private IAPData ProductBought(StoreProduct product)
        {
            var settings = LoadSettings(product);
            if (settings == null)
            {
                return null;
            }

            // A completed purchase marks the item as owned, whatever the product's active state.
            UserSettings.SetIAP(settings, true);

            return new IAPData(settings, product);
        }

        private IAPItemSettings LoadSettings(StoreProduct product)
        {
            var settingsName = GetSettingsName(product.productName);
            var settings = SettingsManager.GetSettings<IAPItemSettings>(settingsName);
            if (settings == null)
            {
                return null;
            }

            return settings;
        }

        /// <summary>
        /// The product name "coins" maps to the settings name "IAP.coins".
        /// </summary>
        private static string GetSettingsName(string productName)
        {
            return "IAP." + productName;
        }
    }
}
