// Stand-in for UnityEngine.Purchasing and UnityEngine.Purchasing.Extension (Unity IAP): the store
// initialises on the next frame, and every purchase answers unpaid (OnPurchaseFailed) unless a
// test called UnityEngine.Purchasing.StandIn.Billing.PayNext() just before.
using System.Collections;
using System.Collections.Generic;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine.Purchasing.Extension
{
    public interface IPurchasingModule
    {
    }
}

namespace UnityEngine.Purchasing
{
    using UnityEngine.Purchasing.Extension;

    public enum ProductType { Consumable }

    public enum InitializationFailureReason { PurchasingUnavailable, NoProductsAvailable, AppNotKnown }

    public enum PurchaseFailureReason { ProductUnavailable, PaymentDeclined }

    public enum PurchaseProcessingResult { Complete, Pending }

    public class GooglePlay
    {
        public const string Name = "GooglePlay";
    }

    public class AppleAppStore
    {
        public const string Name = "AppleAppStore";
    }

    /// <summary>Store-specific ids of a product: store name to id.</summary>
    public class IDs : IEnumerable<KeyValuePair<string, string>>
    {
        readonly Dictionary<string, string> ids = new Dictionary<string, string>();

        public void Add(string id, params string[] stores)
        {
            foreach (string store in stores)
            {
                ids[store] = id;
            }
        }

        public IEnumerator<KeyValuePair<string, string>> GetEnumerator() { return ids.GetEnumerator(); }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class StandardPurchasingModule : IPurchasingModule
    {
        public static StandardPurchasingModule Instance() { return new StandardPurchasingModule(); }
    }

    public class ConfigurationBuilder
    {
        internal readonly List<Product> products = new List<Product>();

        public static ConfigurationBuilder Instance(IPurchasingModule first, params IPurchasingModule[] rest)
        {
            return new ConfigurationBuilder();
        }

        public ConfigurationBuilder AddProduct(string id, ProductType type, IDs storeIDs)
        {
            // Only the GooglePlay id is taken, and an AppleAppStore id is dropped. Unity IAP
            // instead uses the id of the store it runs on. With no GooglePlay entry the product id
            // itself stays the store id.
            string storeId = id;
            foreach (KeyValuePair<string, string> pair in storeIDs)
            {
                if (pair.Key == GooglePlay.Name)
                {
                    storeId = pair.Value;
                }
            }
            products.Add(new Product(new ProductDefinition(id, storeId, type)));
            return this;
        }
    }

    public class ProductDefinition
    {
        internal ProductDefinition(string id, string storeSpecificId, ProductType type)
        {
            this.id = id;
            this.storeSpecificId = storeSpecificId;
            this.type = type;
        }

        public string id { get; }
        public string storeSpecificId { get; }
        public ProductType type { get; }
    }

    /// <summary>The stand-in store has no price list: price 0 in USD.</summary>
    public class ProductMetadata
    {
        public decimal localizedPrice { get { return 0m; } }
        public string isoCurrencyCode { get { return "USD"; } }
    }

    public class Product
    {
        internal Product(ProductDefinition definition) { this.definition = definition; }

        public ProductDefinition definition { get; }
        public ProductMetadata metadata { get; } = new ProductMetadata();
        /// <summary>Null until the product is paid; then the Unity IAP receipt JSON.</summary>
        public string receipt { get; internal set; }
    }

    public class PurchaseEventArgs
    {
        internal PurchaseEventArgs(Product product) { purchasedProduct = product; }

        public Product purchasedProduct { get; }
    }

    public interface IExtensionProvider
    {
    }

    public interface IStoreController
    {
        void InitiatePurchase(Product product);
        void InitiatePurchase(string productId);
        void ConfirmPendingPurchase(Product product);
    }

    public interface IStoreListener
    {
        void OnInitialized(IStoreController controller, IExtensionProvider extensions);
        void OnInitializeFailed(InitializationFailureReason error);
        PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e);
        void OnPurchaseFailed(Product i, PurchaseFailureReason p);
    }

    public static class UnityPurchasing
    {
        /// <summary>OnInitialized follows on the next frame.</summary>
        public static void Initialize(IStoreListener listener, ConfigurationBuilder builder)
        {
            Debug.Log("IAP> Initialize " + builder.products.Count + " products");
            Store store = new Store(listener, builder.products);
            // OnInitializeFailed is never called: initialising always succeeds, even with no
            // products, where Unity IAP would report NoProductsAvailable.
            SdkLoop.Post(() => listener.OnInitialized(store, store));
        }
    }

    /// <summary>Billing: a purchase is paid only when StandIn.Billing.PayNext() was called for it.</summary>
    class Store : IStoreController, IExtensionProvider
    {
        readonly IStoreListener listener;
        readonly List<Product> products;
        int orders;

        public Store(IStoreListener listener, List<Product> products)
        {
            this.listener = listener;
            this.products = products;
        }

        public void InitiatePurchase(string productId)
        {
            Product product = products.Find(p => p.definition.id == productId);
            InitiatePurchase(product ?? new Product(new ProductDefinition(productId, productId, ProductType.Consumable)));
        }

        public void InitiatePurchase(Product product)
        {
            bool paid = StandIn.Billing.paidNext;
            StandIn.Billing.paidNext = false;
            bool known = products.Contains(product);
            Debug.Log("IAP> InitiatePurchase " + product.definition.id + (known && paid ? " (paid)" : " (unpaid)"));
            if (!known || !paid)
            {
                PurchaseFailureReason reason = known ? PurchaseFailureReason.PaymentDeclined : PurchaseFailureReason.ProductUnavailable;
                SdkLoop.Post(() => listener.OnPurchaseFailed(product, reason));
                return;
            }
            product.receipt = GooglePlayReceipt(product, ++orders);
            // The PurchaseProcessingResult that ProcessPurchase returns is ignored. A Pending
            // answer is not kept and delivered again, as Unity IAP does until
            // ConfirmPendingPurchase.
            SdkLoop.Post(() => listener.ProcessPurchase(new PurchaseEventArgs(product)));
        }

        public void ConfirmPendingPurchase(Product product)
        {
            // Only logs; in Unity IAP this completes the pending transaction with the store.
            Debug.Log("IAP> ConfirmPendingPurchase " + product.definition.id);
        }

        static readonly JsonSerializerOptions Plain = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>
        /// Unity IAP's receipt for Google Play: Payload is a JSON string holding the purchase
        /// data ("json", itself a JSON string) and its "signature".
        /// </summary>
        static string GooglePlayReceipt(Product product, int order)
        {
            string token = "standin-purchase-" + order;
            string json = JsonSerializer.Serialize(new Dictionary<string, object>
            {
                { "orderId", "GPA.standin-" + order },
                { "packageName", "standin" },
                { "productId", product.definition.storeSpecificId },
                { "purchaseState", 0 },
                { "purchaseToken", token },
            }, Plain);
            string payload = JsonSerializer.Serialize(new Dictionary<string, string>
            {
                { "json", json },
                { "signature", "standin-signature" },
            }, Plain);
            return JsonSerializer.Serialize(new Dictionary<string, string>
            {
                { "Store", GooglePlay.Name },
                { "TransactionID", token },
                { "Payload", payload },
            }, Plain);
        }
    }
}

namespace UnityEngine.Purchasing.StandIn
{
    /// <summary>Test control of the stand-in store; nothing else makes a purchase paid.</summary>
    public static class Billing
    {
        internal static bool paidNext;

        /// <summary>Makes only the next InitiatePurchase succeed (ProcessPurchase with a receipt).</summary>
        public static void PayNext()
        {
            paidNext = true;
        }
    }
}
