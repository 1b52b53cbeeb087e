// Stand-in for Unity IAP (UnityEngine.Purchasing, UnityEngine.Purchasing.Security): a store that answers unpaid.
// Initializing succeeds at once with every product in the catalogue on sale; each purchase fails as not paid
// (OnPurchaseFailed with PaymentDeclined) and no product has a receipt, so a restore finds nothing.
// Only tests may set StandardPurchasingModule.TestPaid, which makes the store answer paid.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable,
        NonConsumable,
        Subscription
    }

    public enum PurchaseProcessingResult
    {
        Complete,
        Pending
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable,
        ExistingPurchasePending,
        ProductUnavailable,
        SignatureInvalid,
        UserCancelled,
        PaymentDeclined,
        DuplicateTransaction,
        Unknown
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable,
        NoProductsAvailable,
        AppNotKnown
    }

    public interface IPurchasingModule
    {
    }

    public interface IExtensionProvider
    {
    }

    public class ProductDefinition
    {
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
            this.type = type;
        }

        public string id { get; private set; }
        public ProductType type { get; private set; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            availableToPurchase = true;
        }

        public ProductDefinition definition { get; private set; }
        public bool availableToPurchase { get; internal set; }
        public bool hasReceipt { get { return receipt != null; } }
        public string receipt { get; internal set; }
        public string transactionID { get; internal set; }
    }

    public class ProductCollection
    {
        readonly List<Product> products;

        internal ProductCollection(List<Product> products)
        {
            this.products = products;
        }

        public Product[] all { get { return products.ToArray(); } }

        public Product WithID(string id)
        {
            return products.FirstOrDefault(p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }

        public Product purchasedProduct { get; private set; }
    }

    public interface IStoreListener
    {
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    /// <summary>The store module; here the store that answers unpaid.</summary>
    public class StandardPurchasingModule : IPurchasingModule
    {
        /// <summary>
        /// TEST ONLY: true makes the store answer paid (a purchase succeeds and leaves a receipt).
        /// Only code under tests/ may set it; nothing in src/, stubs/ or example/ sets it.
        /// </summary>
        public static bool TestPaid = false;

        static readonly StandardPurchasingModule instance = new StandardPurchasingModule();

        StandardPurchasingModule() { }

        public static StandardPurchasingModule Instance() { return instance; }
    }

    public class ConfigurationBuilder
    {
        readonly HashSet<ProductDefinition> definitions = new HashSet<ProductDefinition>();

        ConfigurationBuilder() { }

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public HashSet<ProductDefinition> products { get { return definitions; } }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            definitions.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Opens the store at once and tells the listener it is ready.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            StoreController controller = new StoreController(listener, builder.products.Select(d => new Product(d)).ToList());
            listener.OnInitialized(controller, new ExtensionProvider());
        }

        class ExtensionProvider : IExtensionProvider
        {
        }

        class StoreController : IStoreController
        {
            readonly IStoreListener listener;
            readonly ProductCollection collection;
            int transactions;

            public StoreController(IStoreListener listener, List<Product> products)
            {
                this.listener = listener;
                collection = new ProductCollection(products);
            }

            public ProductCollection products { get { return collection; } }

            /// <summary>Unpaid: fails with PaymentDeclined. Paid (tests only): a receipt and ProcessPurchase.</summary>
            public void InitiatePurchase(Product product)
            {
                if (!StandardPurchasingModule.TestPaid)
                {
                    Debug.Log("[IAP] purchase of " + product.definition.id + " declined: not paid");
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
                    return;
                }

                transactions++;
                product.transactionID = "TEST-" + transactions;
                product.receipt = "{\"Store\":\"fake\",\"TransactionID\":\"" + product.transactionID + "\",\"Payload\":\"" + product.definition.id + "\"}";
                Debug.Log("[IAP] purchase of " + product.definition.id + " paid (test store)");
                listener.ProcessPurchase(new PurchaseEventArgs(product));
            }
        }
    }
}

namespace UnityEngine.Purchasing.Security
{
    /// <summary>Raised by receipt validation when a receipt is not valid.</summary>
    public class IAPSecurityException : Exception
    {
        public IAPSecurityException() { }
        public IAPSecurityException(string message) : base(message) { }
    }
}
