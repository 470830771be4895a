// Stand-in for Unity IAP (UnityEngine.Purchasing), a billing service: the store holds the products that
// the game registers, and every purchase answers unpaid. Only a test's own call to
// UnityPurchasing.AnswerPaidOnce, which is internal and seen by the tests alone, makes the next one answer paid.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IExtensionProvider
    {
    }

    public enum ProductType { Consumable, NonConsumable, Subscription }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public class ProductDefinition
    {
        public string id, storeSpecificId;
        public ProductType type;
    }

    public class Product
    {
        public ProductDefinition definition;
        public bool availableToPurchase;
    }

    public class ProductCollection
    {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct;
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            var definition = new ProductDefinition { id = id, storeSpecificId = id, type = type };
            products.all.Add(new Product { definition = definition, availableToPurchase = true });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        static bool paidOnce;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            // Here OnInitialized is called before Initialize returns, with every added product
            // available to purchase and an empty Store standing in for the extensions. Unity IAP
            // instead initializes asynchronously and calls back later.
            listener.OnInitialized(new Store { listener = listener, products = builder.products }, new Store());
        }

        /// <summary>
        /// For a test's own call only: the next purchase answers paid.
        /// </summary>
        internal static void AnswerPaidOnce() { paidOnce = true; }

        internal static void Reset() { paidOnce = false; }

        class Store : IStoreController, IExtensionProvider
        {
            internal IStoreListener listener;
            public ProductCollection products { get; internal set; }

            public void InitiatePurchase(Product product)
            {
                if (paidOnce)
                {
                    paidOnce = false;
                    listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                }
                else
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }
        }
    }
}
