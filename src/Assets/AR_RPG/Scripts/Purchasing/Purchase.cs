/*
 * A lazily created singleton that implements Unity IAP's IStoreListener. InitializePurchasing
 * registers each product as consumable and starts UnityPurchasing, whose callbacks store the
 * controller and extension provider in static fields and set isFailed. Buy, HavePurchased,
 * GetProductByProductId and RunRestorePurchases all check IsInitialized before they touch the
 * store. Results are published through static events, so listeners subscribe on the class rather
 * than on the instance. Purchases are reported from ProcessPurchase, which looks up the matching
 * PurchaseInfo by interId and completes the transaction at once.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;

namespace Assets.AR_RPG.Scripts.Purchasing
{
    public class Purchase : IStoreListener
    {
        /// <summary>
        /// Set by OnInitializeFailed and cleared by OnInitialized; BuyingProcess polls it to know
        /// when to stop waiting.
        /// </summary>
        [HideInInspector]
        public bool isFailed = false;

        /// <summary>
        /// Static and set only in OnInitialized; IsInitialized needs both this field and the
        /// extension provider to be non-null.
        /// </summary>
        private static IStoreController m_StoreController; // The Unity Purchasing system.
        private static IExtensionProvider m_StoreExtensionProvider; // The store-specific Purchasing subsystems.

        /// <summary>
        /// The lookup table that maps a store product id back to its PurchaseInfo; it is replaced
        /// on every InitializePurchasing call, even when the store is already initialized.
        /// </summary>
        public PurchaseInfo[] purchasesInfo;

        /// <summary>
        /// Describes one game product; the code here uses only interId as the store product id and
        /// isConsumable as a flag for listeners.
        /// </summary>
        public class PurchaseInfo
        {
            public string interId;
            public string appleId;
            public string googleId;
            public bool isConsumable;
        }

        public static event Action<InitializationFailureReason> initializeFailed;
        public static event Action<Product, PurchaseFailureReason> purchaseFailed;
        public static event Action initialized;

        public static event Action<Product, PurchaseInfo> purchaseSucceeded;
        public static event Action<bool> restorePurchases;
        public static event Action restorePurchasesFailed;

        private static Purchase _instance;

        /// <summary>
        /// Created on first access and kept from then on, since nothing here resets _instance.
        /// </summary>
        public static Purchase instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new Purchase();
                }

                return _instance;
            }
        }

        public void InitializePurchasing(PurchaseInfo[] purchasesInfo)
        {
            // Stored before the readiness check, so a later call refreshes the lookup table
            // without starting the store again.
            this.purchasesInfo = purchasesInfo;

            if (IsInitialized())
            {
                return;
            }

            var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());

            foreach (var purchaseInfo in purchasesInfo)
            {
                // Every product is registered under interId as consumable, whatever its
                // isConsumable flag says.
                builder.AddProduct(purchaseInfo.interId, ProductType.Consumable);
            }

            // Runs asynchronously; the outcome arrives in OnInitialized or OnInitializeFailed.
            UnityPurchasing.Initialize(this, builder);
        }

        public bool IsInitialized()
        {
            return m_StoreController != null && m_StoreExtensionProvider != null;
        }

        public void Buy(string purchaseID)
        {
            Debug.Log("Start buying process purchaseID - " + purchaseID);
            BuyProductID(purchaseID);
        }

        private void BuyProductID(string productId)
        {
            try
            {
                if (IsInitialized())
                {
                    Product product = m_StoreController.products.WithID(productId);

                    // A non-consumable product that already has a receipt is reported as bought
                    // without going to the store. Products registered by InitializePurchasing are
                    // all consumable, so they do not take this branch.
                    if (product != null && product.hasReceipt &&
                        product.definition.type != ProductType.Consumable)
                    {
                        string purchasedProductId = product.definition.id;

                        // info is null when no PurchaseInfo has that interId.
                        var info = purchasesInfo.FirstOrDefault(x => x.interId == purchasedProductId);
                        if (purchaseSucceeded != null) purchaseSucceeded(product, info);
                        return;
                    }

                    // Only a product that exists and that the store marks as available is bought;
                    // the result comes back later through ProcessPurchase or OnPurchaseFailed.
                    if (product != null && product.availableToPurchase)
                    {
                        m_StoreController.ConfirmPendingPurchase(product);
                        Debug.Log(string.Format("Purchasing product asychronously: '{0}'", product.definition.id));
                        m_StoreController.InitiatePurchase(product);
                        m_StoreController.ConfirmPendingPurchase(product);
                    }
                    else
                    {
                        Debug.Log(
                            "BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                    }
                }
                else
                {
                    Debug.Log("BuyProductID FAIL. Not initialized.");
                }
            }
            catch (Exception e)
            {
                // The exception is only logged, so callers get no failure event.
                Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
            }
        }

        /// <summary>
        /// Returns true only when the store is ready and the product has a receipt; any exception
        /// is logged and gives false.
        /// </summary>
        public bool HavePurchased(string productId)
        {
            Debug.Log("havePurchased");
            try
            {
                Debug.Log("havePurchased try");
                if (IsInitialized())
                {
                    Debug.Log("havePurchased init");
                    Product product = m_StoreController.products.WithID(productId);
                    Debug.Log("purchasedProductId is " + productId + "product " + product + "receipt " +
                              product.hasReceipt + " '" + product.receipt + "'1");
                    Debug.Log("regexed " + System.Text.RegularExpressions.Regex.Escape(product.receipt));
                    return product != null && product.hasReceipt;
                }
                else
                {
                    Debug.Log("havePurchased not init");
                    Debug.Log("BuyProductID FAIL. Not initialized.");
                }
            }
            catch (Exception e)
            {
                Debug.Log("havePurchased catch");
                Debug.Log("BuyProductID: FAIL. Exception during purchase. " + e);
            }

            Debug.Log("havePurchased return");
            return false;
        }

        public Product GetProductByProductId(string productId)
        {
            if (IsInitialized())
            {
                if (m_StoreController != null)
                {
                    // Returns null when the store is not ready or the id is unknown.
                    return m_StoreController.products.WithID(productId);
                }
            }

            return null;
        }

        public void RunRestorePurchases()
        {
            // If Purchasing has not yet been set up ...
            if (!IsInitialized())
            {
                // ... report the situation and stop restoring. Consider either waiting longer, or retrying initialization.
                Debug.Log("RestorePurchases FAIL. Not initialized.");
                return;
            }

            // If we are running on an Apple device ... 
            if (Application.platform == RuntimePlatform.IPhonePlayer ||
                Application.platform == RuntimePlatform.OSXPlayer)
            {
                Debug.Log("RestorePurchases started ...");

                // Fetch the Apple store-specific subsystem.
                var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
                // Begin the asynchronous process of restoring purchases. Expect a confirmation response in 
                // the Action<bool> below, and ProcessPurchase if there are previously purchased products to restore.
                apple.RestoreTransactions((result) =>
                {
                    Debug.Log("RestorePurchases continuing: " + result +
                              ". If no further messages, no purchases available to restore.");
                    // Listeners get only the store's success flag.
                    if (restorePurchases != null) restorePurchases(result);
                });
            }
            else
            {
                // The failure event fires at once, so listeners such as BuyingProcess can hide
                // their wait indicator.
                if (restorePurchasesFailed != null) restorePurchasesFailed();
                // We are not running on an Apple device. No work is necessary to restore purchases.
                Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " +
                          Application.platform);
            }
        }

        #region Internal callbacks

        // --- IStoreListener
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
        {
            Debug.Log("OnInitialized: PASS");
            // Storing both objects makes IsInitialized true, and isFailed is cleared so an earlier
            // failure no longer stops waiting callers.
            m_StoreController = controller;
            m_StoreExtensionProvider = extensions;
            isFailed = false;
            if (initialized != null) initialized();
        }

        public void OnInitializeFailed(InitializationFailureReason error)
        {
            Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
            // The event fires before isFailed is set, so a handler that reads isFailed during the
            // event still sees the earlier value.
            if (initializeFailed != null) initializeFailed(error);
            isFailed = true;
        }


        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
        {
            var id = args.purchasedProduct.definition.id;
            Debug.Log("id " + id);

            // info is null for a product that is not in purchasesInfo, which must have been set by
            // InitializePurchasing.
            var info = purchasesInfo.FirstOrDefault(x => x.interId == id);

            if (purchaseSucceeded != null) purchaseSucceeded(args.purchasedProduct, info);
            Debug.Log(args.purchasedProduct.receipt);

            Debug.Log("ProcessPurchase Succeeded id: " + id);
            // Complete finishes the transaction at once, so the store does not hand it back as
            // pending.
            return PurchaseProcessingResult.Complete;
        }

        public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
        {
            // A product purchase attempt did not succeed. Check failureReason for more detail. Consider sharing 
            // this reason with the user to guide their troubleshooting actions.
            Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}",
                product.definition.storeSpecificId, failureReason));
            if (purchaseFailed != null) purchaseFailed(product, failureReason);
        }

        #endregion
    }
}
