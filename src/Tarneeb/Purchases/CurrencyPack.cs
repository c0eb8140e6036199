/*
 * Shows one purchasable currency pack and starts its purchase when clicked. On Start, the
 * configured ProductId is looked up in a fixed table to fill the quantity and price labels; a
 * product missing from the table is logged and its whole game object destroyed, so an unknown pack
 * is removed from the scene.
 */
using System;
using System.Collections.Generic;
using Tarneeb.Localization;
using UnityEngine;
using Tarneeb.Enums;


namespace Tarneeb.Purchases {
    public class CurrencyPack : MonoBehaviour {
        [SerializeField] string ProductId;
        [SerializeField] TextMeshLocalization Quantity;
        [SerializeField] TextMeshLocalization Price;

        /// <summary>
        /// Maps each product ID to {quantity, price in dollars} as display strings; for example,
        /// coin_pack_small shows 1200, and 0.99 is passed with "$" to the price label's text key.
        /// </summary>
        static Dictionary<string, string[]> _currencyMap = new Dictionary<string, string[]> {
            {"coin_pack_small", new string[]{"1200","0.99"}},
            {"coin_pack_under_average", new string[]{"6000","4.99"}},
            {"coin_pack_medium", new string[]{"15000","9.99"}},
            {"coin_pack_above_average", new string[]{"30000","19.99"}},
            {"coin_pack_big", new string[]{"100000","49.99"}},
            {"coin_pack_huge", new string[]{"250000","99.99"}},

            {"diamond_pack_small", new string[]{"6","0.99"}},
            {"diamond_pack_under_average", new string[]{"30","4.99"}},
            {"diamond_pack_medium", new string[]{"75","9.99"}},
            {"diamond_pack_above_average", new string[]{"150","19.99"}},
            {"diamond_pack_big", new string[]{"500","49.99"}},
            {"diamond_pack_huge", new string[]{"1500","99.99"}},
        };




        // Use this for initialization
        void Start()
        {
            try
            {
                string[] currencyVariables = _currencyMap[ProductId];
                Quantity.SetString(currencyVariables[0]);
                Price.SetText(TextKeys.st0, currencyVariables[1], "$");
            }
            catch (KeyNotFoundException)
            {
                Debug.Log(String.Format("Unknown product: {0}", ProductId));
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Plays the sound on the parent's AudioSource, so the parent must carry one, then hands
        /// the product ID to IAPManager to start the purchase.
        /// </summary>
        void OnClick()
        {
            gameObject.transform.parent.GetComponent<AudioSource>().Play();
            IAPManager.Instance.InitiatePurchase(ProductId);
        }
    }
}
