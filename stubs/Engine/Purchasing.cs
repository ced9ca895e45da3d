// Stand-in for the in-app purchasing service (namespace UnityEngine.Purchasing), with only what IAPManager uses.
// It always answers unpaid: every purchase ends in the listener's OnPurchaseFailed (PaymentDeclined), never in
// ProcessPurchase. Nothing here turns it to paid; only a test can, by handing IAPManager its own IStoreController
// through IStoreListener.OnInitialized.
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public enum ProductType
    {
        Consumable
    }

    public enum PurchaseProcessingResult
    {
        Complete
    }

    public enum PurchaseFailureReason
    {
        PaymentDeclined
    }

    public class ProductDefinition
    {
        public string id { get; private set; }

        /// <summary>
        /// The product type is dropped in this stub, while the real ProductDefinition keeps it as
        /// its type.
        /// </summary>
        public ProductDefinition(string id, ProductType type)
        {
            this.id = id;
        }
    }

    public class Product
    {
        public ProductDefinition definition { get; private set; }

        public Product(ProductDefinition definition)
        {
            this.definition = definition;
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

    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        void InitiatePurchase(string productId);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason);
    }

    public interface IPurchasingModule
    {
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance()
        {
            return new StandardPurchasingModule();
        }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<ProductDefinition> products = new List<ProductDefinition>();

        public static ConfigurationBuilder Instance(IPurchasingModule module)
        {
            // The module is ignored here, while the real builder uses it to choose the store that
            // the products are bought through.
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type)
        {
            products.Add(new ProductDefinition(id, type));
            return this;
        }
    }

    public static class UnityPurchasing
    {
        // Initialisation always succeeds, at once, with the declining store
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            listener.OnInitialized(new DecliningStoreController(listener, builder.products), new NoExtensions());
        }
    }

    internal class NoExtensions : IExtensionProvider
    {
    }

    // The store: no payment ever goes through
    internal class DecliningStoreController : IStoreController
    {
        private readonly IStoreListener listener;
        private readonly List<ProductDefinition> products;

        internal DecliningStoreController(IStoreListener listener, List<ProductDefinition> products)
        {
            this.listener = listener;
            this.products = products;
        }

        public void InitiatePurchase(string productId)
        {
            // A product id that was never added gives a Product whose definition is null, and the
            // purchase still fails as PaymentDeclined.
            ProductDefinition definition = products.Find(p => p.id == productId);
            listener.OnPurchaseFailed(new Product(definition), PurchaseFailureReason.PaymentDeclined);
        }
    }
}
