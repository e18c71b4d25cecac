// Stand-in for the Unity IAP plug-in (not its code). There is no store here: it offers the products
// the builder added, with no price, and answers every purchase unpaid (PaymentDeclined) half a second
// later. Only a test's own call (UnityPurchasing.paysForTest) makes it pay.
using System;
using System.Collections.Generic;
using UnityEngine.Purchasing.Extension;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule { }
}

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable, Subscription }
    public enum PurchaseProcessingResult { Complete, Pending }
    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }
    public enum PurchaseFailureReason { PurchasingUnavailable, ExistingPurchasePending, ProductUnavailable, SignatureInvalid, UserCancelled, PaymentDeclined, DuplicateTransaction, Unknown }

    public class ProductDefinition { public string id, storeSpecificId; }
    public class ProductMetadata { public string localizedPriceString = ""; }
    public class Product
    {
        public ProductDefinition definition;
        public ProductMetadata metadata = new ProductMetadata();
        public bool availableToPurchase = true;
    }
    public class ProductCollection
    {
        internal readonly List<Product> list = new List<Product>();
        public Product[] all => list.ToArray();
        public Product WithID(string id) => list.Find(p => p.definition.id == id);
    }
    public class PurchaseEventArgs { public Product purchasedProduct; }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }
    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }
    public interface IStoreExtension { }
    public interface IAppleExtensions : IStoreExtension { void RestoreTransactions(Action<bool> callback); }
    public interface IExtensionProvider { T GetExtension<T>() where T : IStoreExtension; }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly ProductCollection products = new ProductCollection();
        public static ConfigurationBuilder Instance(IPurchasingModule module) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.list.Add(new Product { definition = new ProductDefinition { id = id, storeSpecificId = id } });
            return this;
        }
    }

    public static class UnityPurchasing
    {
        /// <summary>Set only by a test's own call: the store then pays instead of declining.</summary>
        public static bool paysForTest;
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store { listener = listener, products = builder.products };
            // Calls OnInitialized at once and never OnInitializeFailed, whereas Unity IAP answers
            // asynchronously after asking the store.
            listener.OnInitialized(store, store);
        }

        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            internal IStoreListener listener;
            public ProductCollection products { get; internal set; }
            public void InitiatePurchase(Product product) => Engine.Later(30, () =>
            {
                if (paysForTest) listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                else listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            });
            public T GetExtension<T>() where T : IStoreExtension => (T)(object)this;
            /// <summary>
            /// Always answers false at once without restoring anything, whereas on Apple's store
            /// Unity IAP reports the outcome of a real restore.
            /// </summary>
            public void RestoreTransactions(Action<bool> callback) => callback(false);
        }
    }
}
