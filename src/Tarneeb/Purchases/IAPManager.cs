/*
 * Lazily created singleton that acts as the Unity IAP store listener. Building the instance
 * registers twelve consumable products, six coin packs and six diamond packs, each with the same
 * ID on Google Play and the Apple App Store, and starts asynchronous store initialization. Until
 * OnInitialized stores the controller, both InitiatePurchase overloads only log and return.
 * ProcessPurchase parses each receipt as a Google Play receipt, sends it to GameSparks, records
 * analytics and leaves the purchase pending. The store purchase is confirmed only in the
 * GameSparks callback, after a response without errors has been passed to OnBuyVirtualGoodResponse
 * subscribers.
 */
using System;
using GameSparks.Api.Requests;
using Tarneeb.Analytics;
using Tarneeb.Enums;
using Tarneeb.Purchases.Receipts;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Extension;

namespace Tarneeb.Purchases {
    public class IAPManager : IStoreListener
    {
        /// <summary>
        /// The first access constructs the object and so starts store initialization; later
        /// accesses return the same instance.
        /// </summary>
        public static IAPManager Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new IAPManager();
                }
                return _instance;
            }
        }

        /// <summary>
        /// Private, so Instance is the only way to create the manager.
        /// </summary>
        private IAPManager()
        {
            InitializeIAP();
        }

        /// <summary>
        /// Sends the base64 receipt payload and the sandbox flag to GameSparks; on errors it only
        /// logs, so the purchase is never confirmed and stays pending with the store.
        /// </summary>
        private void AppStoreBuyGoods(PurchaseEventArgs e, AppStoreReceipt receipt, bool sandbox = false)
        {
            new IOSBuyGoodsRequest()
            .SetReceipt(receipt.Base64EncodedPayload)
            .SetSandbox(sandbox)
            .Send(delegate (GameSparks.Api.Responses.BuyVirtualGoodResponse response) {
                if (response.HasErrors)
                {
                    Debug.Log(response.Errors);
                    return;
                }
                if (OnBuyVirtualGoodResponse != null)
                {
                    OnBuyVirtualGoodResponse(response);
                }
                // Confirmation happens only after a successful server response, which keeps
                // unvalidated purchases from being finished.
                _controller.ConfirmPendingPurchase(e.purchasedProduct);
            });
        }

        /// <summary>
        /// Sends the receipt's signature and signed data to GameSparks, with the same error, notify
        /// and confirm sequence as the App Store path.
        /// </summary>
        private void GooglePlayBuyGoods(PurchaseEventArgs e, GooglePlayReceipt receipt)
        {
            new GooglePlayBuyGoodsRequest()
            .SetSignature(receipt.Signature)
            .SetSignedData(receipt.PurchaseData)
            .Send(delegate (GameSparks.Api.Responses.BuyVirtualGoodResponse response) {
                if (response.HasErrors)
                {
                    Debug.Log(response.Errors);
                    return;
                }
                if (OnBuyVirtualGoodResponse != null)
                {
                    OnBuyVirtualGoodResponse(response);
                }
                _controller.ConfirmPendingPurchase(e.purchasedProduct);
            });
        }

        private void InitializeIAP()
        {
            // Uses the standard purchasing module with no extra modules.
            ConfigurationBuilder configurationBuilder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance(), new IPurchasingModule[0]);
            // Consumable type lets a pack be bought again; each store entry maps the shared
            // product ID to itself on that store.
            configurationBuilder.AddProduct("coin_pack_small", ProductType.Consumable, new IDs
            {
                {
                    "coin_pack_small",
                    GooglePlay.Name
                },
                {
                    "coin_pack_small",
                    AppleAppStore.Name
                }
            });
            configurationBuilder.AddProduct("coin_pack_under_average", ProductType.Consumable, new IDs
            {
                {
                    "coin_pack_under_average",
                    GooglePlay.Name
                },
                {
                    "coin_pack_under_average",
                    AppleAppStore.Name
                }
            });
            configurationBuilder.AddProduct("coin_pack_medium", ProductType.Consumable, new IDs
            {
                {
                    "coin_pack_medium",
                    GooglePlay.Name
                },
                {
                    "coin_pack_medium",
                    AppleAppStore.Name
                }
            });
            configurationBuilder.AddProduct("coin_pack_above_average", ProductType.Consumable, new IDs
            {
                {
                    "coin_pack_above_average",
                    GooglePlay.Name
                },
                {
                    "coin_pack_above_average",
                    AppleAppStore.Name
                }
            });
            configurationBuilder.AddProduct("coin_pack_big", ProductType.Consumable, new IDs
            {
                {
                    "coin_pack_big",
                    GooglePlay.Name
                },
                {
                    "coin_pack_big",
                    AppleAppStore.Name
                }
            });
            configurationBuilder.AddProduct("coin_pack_huge", ProductType.Consumable, new IDs
            {
                {
                    "coin_pack_huge",
                    GooglePlay.Name
                },
                {
                    "coin_pack_huge",
                    AppleAppStore.Name
                }
            });
            configurationBuilder.AddProduct("diamond_pack_small", ProductType.Consumable, new IDs
            {
                {
                    "diamond_pack_small",
                    GooglePlay.Name
                },
                {
                    "diamond_pack_small",
                    AppleAppStore.Name
                }
            });
            configurationBuilder.AddProduct("diamond_pack_under_average", ProductType.Consumable, new IDs
            {
                {
                    "diamond_pack_under_average",
                    GooglePlay.Name
                },
                {
                    "diamond_pack_under_average",
                    AppleAppStore.Name
                }
            });
            configurationBuilder.AddProduct("diamond_pack_medium", ProductType.Consumable, new IDs
            {
                {
                    "diamond_pack_medium",
                    GooglePlay.Name
                },
                {
                    "diamond_pack_medium",
                    AppleAppStore.Name
                }
            });
            configurationBuilder.AddProduct("diamond_pack_above_average", ProductType.Consumable, new IDs
            {
                {
                    "diamond_pack_above_average",
                    GooglePlay.Name
                },
                {
                    "diamond_pack_above_average",
                    AppleAppStore.Name
                }
            });
            configurationBuilder.AddProduct("diamond_pack_big", ProductType.Consumable, new IDs
            {
                {
                    "diamond_pack_big",
                    GooglePlay.Name
                },
                {
                    "diamond_pack_big",
                    AppleAppStore.Name
                }
            });
            configurationBuilder.AddProduct("diamond_pack_huge", ProductType.Consumable, new IDs
            {
                {
                    "diamond_pack_huge",
                    GooglePlay.Name
                },
                {
                    "diamond_pack_huge",
                    AppleAppStore.Name
                }
            });
            // Initialization finishes later through OnInitialized or OnInitializeFailed on this
            // listener.
            UnityPurchasing.Initialize(this, configurationBuilder);
        }

        /// <summary>
        /// Raised with the GameSparks response after a purchase validates without errors and just
        /// before the store purchase is confirmed.
        /// </summary>
        public event Action<GameSparks.Api.Responses.BuyVirtualGoodResponse> OnBuyVirtualGoodResponse;

        public void InitiatePurchase(Product product)
        {
            if (!_isInitialized)
            {
                Debug.Log("IAPManager did not initialize yet.");
                return;
            }
            _controller.InitiatePurchase(product);
        }

        /// <summary>
        /// The ID must match one of the products registered in InitializeIAP.
        /// </summary>
        public void InitiatePurchase(string productId) {
            if (!_isInitialized) {
                Debug.Log("IAPManager did not initialize yet.");
                return;
            }
            _controller.InitiatePurchase(productId);
        }

        /// <summary>
        /// Setting the flag here is what unblocks both InitiatePurchase overloads.
        /// </summary>
        public void OnInitialized(IStoreController controller, IExtensionProvider extensions) {
            _controller = controller;
            _extensions = extensions;
            _isInitialized = true;
        }

        /// <summary>
        /// Only logs; _isInitialized stays false, so later purchase requests are ignored.
        /// </summary>
        public void OnInitializeFailed(InitializationFailureReason error) {
            Debug.Log("Billing failed to initialize!");
            // Every branch just logs, so the return and break exits behave the same.
            switch (error) {
                case InitializationFailureReason.AppNotKnown:
                    Debug.LogError("Is your App correctly uploaded on the relevant publisher console?");
                    return;
                case InitializationFailureReason.PurchasingUnavailable:
                    Debug.Log("Billing disabled!");
                    return;
                case InitializationFailureReason.NoProductsAvailable:
                    Debug.Log("No products available for purchase!");
                    break;
                default:
                    return;
            }
        }

        public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e) {
            string receipt = e.purchasedProduct.receipt;
            Debug.Log("Receipt: " + receipt);
            // Every receipt is parsed as a Google Play receipt, whatever the platform.
            GooglePlayReceipt googlePlayReceipt = new GooglePlayReceipt(receipt);
            Debug.Log(string.Format("Receipt payload: {0}", googlePlayReceipt.Payload));
            Debug.Log(string.Format("Receipt data: {0}", googlePlayReceipt.PurchaseData));
            Debug.Log(string.Format("Receipt signature: {0}", googlePlayReceipt.Signature));
            GooglePlayBuyGoods(e, googlePlayReceipt);
            AnalyticsController.Purchase(e, googlePlayReceipt);
            // Pending keeps the transaction open until ConfirmPendingPurchase runs in the
            // GameSparks callback.
            return PurchaseProcessingResult.Pending;
        }

        /// <summary>
        /// Only logs the product ID and reason; no event is raised for the failure.
        /// </summary>
        public void OnPurchaseFailed(Product i, PurchaseFailureReason r) {
            Debug.Log("Purchase failed: " + i.definition.id);
            Debug.Log(r);
        }

        private static IAPManager _instance = null;

        /// <summary>
        /// Set by OnInitialized; the purchase and confirm calls depend on it.
        /// </summary>
        private IStoreController _controller;

        private IExtensionProvider _extensions;

        private bool _isInitialized;
    }
}
