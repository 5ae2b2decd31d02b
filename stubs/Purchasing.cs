// Stand-in for Unity IAP, the billing service: it answers at once and never takes payment (the host engine is not rebuilt here).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine.Purchasing;

public enum ProductType
{
    Consumable,
    NonConsumable
}

public enum InitializationFailureReason
{
    PurchasingUnavailable,
    NoProductsAvailable,
    AppNotKnown
}

public enum PurchaseFailureReason
{
    PurchasingUnavailable,
    ProductUnavailable,
    UserCancelled,
    PaymentDeclined,
    Unknown
}

public enum PurchaseProcessingResult
{
    Complete,
    Pending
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

public interface IStoreExtension
{
}

public interface IAppleExtensions : IStoreExtension
{
    void RestoreTransactions(Action<bool> callback);
}

public interface IExtensionProvider
{
    T GetExtension<T>() where T : IStoreExtension;
}

public class ProductDefinition
{
    public string id, storeSpecificId;
    public ProductType type;
}

public class ProductMetadata
{
    public string localizedPriceString, isoCurrencyCode;
    public decimal localizedPrice;
}

public class Product
{
    public ProductDefinition definition;
    public ProductMetadata metadata;
    public bool availableToPurchase, hasReceipt;
    public string receipt;
}

public class ProductCollection
{
    internal List<Product> m_Products = new List<Product>();

    public Product WithID(string id) => m_Products.Find(p => p.definition.id == id);
}

public class PurchaseEventArgs
{
    public Product purchasedProduct;

    public PurchaseEventArgs(Product purchasedProduct)
    {
        this.purchasedProduct = purchasedProduct;
    }
}

public class IDs : IEnumerable
{
    Dictionary<string, string> m_Ids = new Dictionary<string, string>();

    public void Add(string id, string store) => m_Ids[store] = id;

    public IEnumerator GetEnumerator() => m_Ids.GetEnumerator();
}

public static class AppleAppStore
{
    public const string Name = "AppleAppStore";
}

public static class GooglePlay
{
    public const string Name = "GooglePlay";
}

public class StandardPurchasingModule
{
    public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
}

public class ConfigurationBuilder
{
    internal List<ProductDefinition> m_Products = new List<ProductDefinition>();

    public static ConfigurationBuilder Instance(StandardPurchasingModule module) => new ConfigurationBuilder();

    public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
    {
        // The store IDs are ignored and the store-specific id is the product id, while Unity takes
        // it from the IDs entry for the store in use.
        m_Products.Add(new ProductDefinition { id = id, storeSpecificId = id, type = type });
        return this;
    }
}

public static class UnityPurchasing
{
    // Only a test fills this: these products come back with a receipt.
    public static HashSet<string> owned = new HashSet<string>();

    public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
    {
        var store = new Store { m_Listener = listener };
        foreach (var d in builder.m_Products)
        {
            var has = owned.Contains(d.id);
            // Price strings stay empty and the price zero in this stub; Unity fills them from the
            // store.
            store.products.m_Products.Add(new Product
            {
                definition = d,
                metadata = new ProductMetadata { localizedPriceString = "", isoCurrencyCode = "" },
                availableToPurchase = true,
                hasReceipt = has,
                receipt = has ? "receipt " + d.id : null
            });
        }
        listener.OnInitialized(store, store);
    }

    class Store : IStoreController, IExtensionProvider, IAppleExtensions
    {
        internal IStoreListener m_Listener;

        public ProductCollection products { get; } = new ProductCollection();

        public void InitiatePurchase(Product product) => m_Listener.OnPurchaseFailed(product, PurchaseFailureReason.PaymentDeclined);

        public T GetExtension<T>() where T : IStoreExtension => (T)(IStoreExtension)this;

        /// <summary>
        /// Reports success at once without replaying any purchase, while Unity calls
        /// ProcessPurchase for each restored transaction.
        /// </summary>
        public void RestoreTransactions(Action<bool> callback) => callback(true);
    }
}
