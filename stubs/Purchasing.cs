// Stand-in for the engine's in-app purchasing service (UnityEngine.Purchasing). It answers unpaid:
// no product has a receipt and a purchase ends in OnPurchaseFailed. Only a test's own call to
// UnityPurchasing.ApprovePurchases makes it approve, and then ProcessPurchase runs.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public interface IExtensionProvider { }
    public interface IPurchasingModule { }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, ProductType type) { this.id = storeSpecificId = id; this.type = type; }
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }
        public ProductType type { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }
        public ProductDefinition definition { get; private set; }
        /// <summary>
        /// Always true here; in Unity IAP it comes from the store's product data.
        /// </summary>
        public bool availableToPurchase { get { return true; } }
        public bool hasReceipt { get; internal set; }
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();
        public Product WithID(string id) { return all.Find(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }
        public Product purchasedProduct { get; private set; }
    }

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

    public static class UnityPurchasing
    {
        class Store : IStoreController, IExtensionProvider
        {
            public IStoreListener listener;
            public ProductCollection products { get; } = new ProductCollection();

            public void InitiatePurchase(Product product)
            {
                if (!approving)
                {
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }
                // Consumables never get a receipt.
                if (product.definition.type != ProductType.Consumable) product.hasReceipt = true;
                // The returned result is ignored, so a Pending answer does not keep the purchase
                // pending as Unity IAP does.
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
        }

        static bool approving;
        static Store store;

        /// <summary>Hands the listener a controller with the products that the builder named.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            store = new Store { listener = listener };
            foreach (var definition in builder.products) store.products.all.Add(new Product(definition));
            // Called at once and always succeeds; Unity IAP reports initialization asynchronously
            // and may call OnInitializeFailed.
            listener.OnInitialized(store, store);
        }

        public static void ClearTransactionLog()
        {
            // Here this clears every product's receipt.
            if (store != null) foreach (var product in store.products.all) product.hasReceipt = false;
        }

        /// <summary>For a test only: from now on the store approves purchases.</summary>
        public static void ApprovePurchases() { approving = true; }
    }
}
