// Stand-in for Unity IAP (UnityEngine.Purchasing): a store that lists the configured products and answers every purchase unpaid.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        NonConsumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        PurchasingUnavailable
    }

    public enum InitializationFailureReason
    {
        PurchasingUnavailable
    }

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
    }

    public interface IExtensionProvider
    {
        T GetExtension<T>();
    }

    public interface IAppleExtensions
    {
        void RestoreTransactions(Action<bool> callback);
    }

    public class ProductDefinition
    {
        public string id { get; private set; }
        public string storeSpecificId { get; private set; }

        internal ProductDefinition(string id)
        {
            this.id = storeSpecificId = id;
        }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; private set; }

        public ProductMetadata(string priceString)
        {
            localizedPriceString = priceString;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }
        public ProductMetadata metadata { get; private set; }
        public bool availableToPurchase { get; private set; }

        internal Product(ProductDefinition definition)
        {
            this.definition = definition;
            // Every product gets the fixed price "$1.99" and is always available here, whereas
            // Unity IAP takes both from the store's product data.
            metadata = new ProductMetadata("$1.99");
            availableToPurchase = true;
        }
    }

    public class ProductCollection
    {
        public Product[] all { get; private set; }

        internal ProductCollection(Product[] all)
        {
            this.all = all;
        }

        public Product WithID(string id)
        {
            return Array.Find(all, p => p.definition.id == id);
        }
    }

    public class PurchaseEventArgs
    {
        public Product purchasedProduct { get; private set; }

        public PurchaseEventArgs(Product purchasedProduct)
        {
            this.purchasedProduct = purchasedProduct;
        }
    }

    public class StandardPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(StandardPurchasingModule module)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            // The product type is dropped here, while Unity IAP keeps it in the product
            // definition.
            products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // Set only by tests: purchases then go through (ProcessPurchase) instead of failing.
        public static bool TestPaid;

        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Store store = new Store(listener, builder.products.ConvertAll(d => new Product(d)).ToArray());
            Engine.Later(() => listener.OnInitialized(store, store));
        }

        // The store, its extensions and its Apple part in one: every answer comes on a later frame.
        class Store : IStoreController, IExtensionProvider, IAppleExtensions
        {
            readonly IStoreListener listener;

            public ProductCollection products { get; private set; }

            public Store(IStoreListener listener, Product[] all)
            {
                this.listener = listener;
                products = new ProductCollection(all);
            }

            // The store's own purchase screen stays up for half a second before it answers.
            static void After(int frames, Action action)
            {
                Engine.Later(frames > 1 ? () => After(frames - 1, action) : action);
            }

            public void InitiatePurchase(Product product)
            {
                After(30, () =>
                {
                    if (TestPaid)
                    {
                        listener.ProcessPurchase(new PurchaseEventArgs(product));
                    }
                    else
                    {
                        // Without TestPaid every purchase fails here, where Unity IAP would go
                        // through the platform store.
                        listener.OnPurchaseFailed(product, PurchaseFailureReason.PurchasingUnavailable);
                    }
                });
            }

            public T GetExtension<T>()
            {
                return this is T extension ? extension : default(T);
            }

            public void RestoreTransactions(Action<bool> callback)
            {
                // Restoring always reports false here, whereas Unity IAP's Apple extension reports
                // the App Store's restore result.
                Engine.Later(() => callback(false));
            }
        }
    }
}
