// Stand-in for the in-app billing API (namespace UnityEngine.Purchasing) and for the store library's virtual
// transaction (namespace AlbeTix.Store). Billing answers unpaid: every purchase ends in OnPurchaseFailed, except
// the next purchase of a product that a test itself has set paid with StandInBilling.SetPaid. Product prices are
// unknown here (empty). Coin purchases are the game's own logic and do not come here.
using System;
using System.Collections.Generic;
using System.Linq;
using ServicesStandIn;

namespace UnityEngine.Purchasing
{
    public enum ProductType { Consumable, NonConsumable }
    public enum PurchaseProcessingResult { Complete }
    public enum PurchaseFailureReason { PaymentDeclined, ProductUnavailable }

    public class ProductDefinition
    {
        public string id { get; }
        public ProductDefinition(string id) { this.id = id; }
    }

    public class ProductMetadata
    {
        public string localizedPriceString { get; } = "";
        public decimal localizedPrice { get; }
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }
        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
    }

    public class ProductCollection
    {
        internal ProductCollection(Product[] all) { this.all = all; }
        public Product[] all { get; }
        public Product WithID(string id) => all.FirstOrDefault(p => p.definition.id == id);
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product p) { purchasedProduct = p; }
        public Product purchasedProduct { get; }
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason reason);
    }

    public interface IStoreController
    {
        ProductCollection products { get; }
        void InitiatePurchase(string productId);
    }

    public interface IExtensionProvider { }
    public interface IPurchasingModule { }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() => new StandardPurchasingModule();
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();
        public static ConfigurationBuilder Instance(IPurchasingModule module, params IPurchasingModule[] more) => new ConfigurationBuilder();
        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // The store answers on the next frame with the configured products.
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            var store = new Store(listener, builder.products.Select(d => new Product(d)).ToArray());
            Deferred.Post(() => listener.OnInitialized(store, store));
        }

        class Store : IStoreController, IExtensionProvider
        {
            readonly IStoreListener listener;
            public ProductCollection products { get; }
            public Store(IStoreListener listener, Product[] all) { this.listener = listener; products = new ProductCollection(all); }

            public void InitiatePurchase(string productId)
            {
                var product = products.WithID(productId);
                bool paid = product != null && StandInBilling.TakePaid(productId);
                Debug.Log("[Billing] purchase " + productId + ": " + (product == null ? "unknown product" : paid ? "paid" : "unpaid"));
                Deferred.Post(() =>
                {
                    if (paid) listener.ProcessPurchase(new PurchaseEventArgs(product));
                    else listener.OnPurchaseFailed(product ?? new Product(new ProductDefinition(productId)),
                        product == null ? PurchaseFailureReason.ProductUnavailable : PurchaseFailureReason.PaymentDeclined);
                });
            }
        }
    }

    // For tests only: nothing in the host or the game calls this.
    public static class StandInBilling
    {
        static readonly HashSet<string> paid = new HashSet<string>();

        // The next purchase of this product is paid (once).
        public static void SetPaid(string productId) => paid.Add(productId);

        internal static bool TakePaid(string productId) => paid.Remove(productId);
    }
}

namespace AlbeTix.Store
{
    public class VirtualCurrency
    {
        public string id;
        public int stock;
    }

    // A purchase paid in virtual currency: the currency given in exchange and its amount.
    public class TransactionVirtual
    {
        public VirtualCurrency exchange;
        public int price;
    }
}
