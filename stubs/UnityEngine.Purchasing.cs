// Stand-in for Unity's in-app purchasing (UnityEngine.Purchasing), not a store: it initialises at once
// with the products the builder was given and answers unpaid, so every purchase ends in
// OnPurchaseFailed, and Apple's RestoreTransactions restores nothing. Only a test's own call that
// sets ApprovePurchases makes a purchase reach ProcessPurchase with that product.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Purchasing {
    public enum ProductType { Consumable, NonConsumable }

    public enum PurchaseProcessingResult { Complete, Pending }

    public enum PurchaseFailureReason { PaymentDeclined }

    public enum InitializationFailureReason { PurchasingUnavailable }

    public interface IPurchasingModule { }

    public interface IStoreExtension { }

    public interface IAppleExtensions : IStoreExtension {
        void RestoreTransactions(Action<bool> callback);
    }

    public interface IExtensionProvider {
        T GetExtension<T>() where T : IStoreExtension;
    }

    public interface IStoreController {
        ProductCollection products { get; }
        void InitiatePurchase(Product product);
    }

    public interface IStoreListener {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public class StandardPurchasingModule : IPurchasingModule {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ProductDefinition {
        public string id { get; internal set; }
        public string storeSpecificId => id;
    }

    public class Product {
        public ProductDefinition definition { get; internal set; }
        /// <summary>
        /// Every product reports itself available here, while Unity's store sets this from the
        /// product data it gets back.
        /// </summary>
        public bool availableToPurchase => true;
    }

    public class ProductCollection {
        internal readonly List<Product> all = new List<Product>();

        public Product WithID(string id) { return all.FirstOrDefault(p => p.definition.id == id); }
    }

    public class PurchaseEventArgs {
        public Product purchasedProduct { get; internal set; }
    }

    public class ConfigurationBuilder {
        internal readonly ProductCollection products = new ProductCollection();

        public static ConfigurationBuilder Instance(IPurchasingModule module) { return new ConfigurationBuilder(); }

        public ConfigurationBuilder AddProduct(string id, ProductType type) {
            products.all.Add(new Product { definition = new ProductDefinition { id = id } });
            return this;
        }
    }

    public static class UnityPurchasing {
        // Unpaid unless a test sets it.
        public static bool ApprovePurchases;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder) {
            var store = new Store { listener = listener, products = builder.products };
            // Initialisation finishes inside this call here, while Unity initialises
            // asynchronously and calls OnInitialized or OnInitializeFailed later.
            listener.OnInitialized(store, store);
        }

        private class Store : IStoreController, IExtensionProvider, IAppleExtensions {
            public IStoreListener listener;
            public ProductCollection products { get; set; }

            public void InitiatePurchase(Product product) {
                if(ApprovePurchases)
                    listener.ProcessPurchase(new PurchaseEventArgs { purchasedProduct = product });
                else
                    listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);
            }

            public T GetExtension<T>() where T : IStoreExtension { return (T) (object) this; }

            public void RestoreTransactions(Action<bool> callback) { callback(true); }
        }
    }
}
