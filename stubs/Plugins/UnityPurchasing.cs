// Stands in for Unity IAP (UnityEngine.Purchasing). Billing answers unpaid: initialization succeeds, but
// every purchase fails with PaymentDeclined. Only a test may let one purchase through, by setting
// FakeStore.nextPurchaseSucceeds; that purchase carries a receipt marked "FakeStore", which the server
// still has to validate.
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ProductUnavailable, UserCancelled, PaymentDeclined, Unknown }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type) { this.id = id; storeSpecificId = id; this.type = type; }
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
    }

    public class ProductMetadata
    {
        /// <summary>A fixed placeholder: the stand-in store has no price list.</summary>
        public string localizedPriceString { get { return "$0.99"; } }
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        /// <summary>
        /// This is always true here, whereas in Unity IAP it depends on what the store reports for
        /// the product.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public bool hasReceipt { get { return receipt != null; } }
        public string receipt { get; internal set; }
    }

    public class ProductCollection
    {
        readonly List<Product> all;
        internal ProductCollection(IEnumerable<Product> products) { all = products.ToList(); }
        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct) { this.purchasedProduct = purchasedProduct; }
        public Product purchasedProduct { get; private set; }
    }

    public static class UnityPurchasing
    {
        /// <summary>
        /// The store is built and reported ready at once, so initialization is synchronous and
        /// OnInitializeFailed is never called, unlike Unity IAP, which initializes asynchronously
        /// and can fail.
        /// </summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new FakeStore(listener, builder.products.Select(d => new Product(d)));
            listener.OnInitialized(store, store);
        }
    }

    /// <summary>The store behind the stand-in: it declines every payment unless a test set nextPurchaseSucceeds.</summary>
    public class FakeStore : IStoreController, IExtensionProvider, IAppleExtensions
    {
        /// <summary>Test hook only: lets the next purchase succeed (reset when used).</summary>
        public static bool nextPurchaseSucceeds;
        static int transactions;

        readonly IStoreListener listener;

        internal FakeStore(IStoreListener listener, IEnumerable<Product> products)
        {
            this.listener = listener;
            this.products = new ProductCollection(products);
        }

        public ProductCollection products { get; private set; }

        public void InitiatePurchase(Product product)
        {
            if (!nextPurchaseSucceeds)
            {
                listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                return;
            }
            nextPurchaseSucceeds = false;
            string transactionId = "fake-" + (++transactions);
            var purchase = new JsonData();
            purchase["productId"] = product.definition.storeSpecificId;
            purchase["purchaseToken"] = transactionId;
            var payload = new JsonData();
            payload["json"] = purchase.ToJson();
            payload["signature"] = "";
            var receipt = new JsonData();
            receipt["Store"] = "FakeStore";
            receipt["TransactionID"] = transactionId;
            receipt["Payload"] = payload.ToJson();
            product.receipt = receipt.ToJson();
            // The returned PurchaseProcessingResult is ignored and ConfirmPendingPurchase does
            // nothing. So a Pending result does not keep the purchase open until it is confirmed,
            // as it does in Unity IAP.
            listener.ProcessPurchase(new PurchaseEventArgs(product));
        }

        public void ConfirmPendingPurchase(Product product) { }

        public T GetExtension<T>() where T : IStoreExtension { return this is T ext ? ext : default(T); }

        /// <summary>Nothing was ever bought, so nothing is restored.</summary>
        public void RestoreTransactions(Action<bool> callback) { if (callback != null) callback(true); }
    }
}
