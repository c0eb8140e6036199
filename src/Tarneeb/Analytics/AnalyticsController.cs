/*
 * Static wrappers that send GameAnalytics design events for logins, windows, pages, tables and
 * ads. Most event names are an AnalyticsEvent value, optionally followed by "-" and a window, page
 * or table name. Timing events also carry a duration. Purchase turns a Unity IAP purchase and its
 * receipt into a Google Play business event.
 */
using GameAnalyticsSDK;
using Tarneeb.Data;
using Tarneeb.Purchases.Receipts;
using UnityEngine.Purchasing;

namespace Tarneeb.Analytics
{
    public static class AnalyticsController
    {
        /// <summary>
        /// Sent as the cart field of each business event.
        /// </summary>
        private const string KEY_STORE = "InGameStore";

        public static void GuestLogin()
        {
            GameAnalytics.NewDesignEvent(AnalyticsEvent.GuestLogin.ToString());
        }

        public static void FacebookLogin(string facebookId)
        {
            GameAnalytics.NewDesignEvent(AnalyticsEvent.FacebookLogin.ToString());
            GameAnalytics.SetFacebookId(facebookId);
        }

        public static void OpenWindow(string windowName)
        {
            // E.g. a window named Shop gives "OpenWindow-Shop", assuming the enum value has that
            // name.
            GameAnalytics.NewDesignEvent(string.Format("{0}-{1}", AnalyticsEvent.OpenWindow, windowName));
        }

        public static void CloseWindow(string windowName)
        {
            GameAnalytics.NewDesignEvent(string.Format("{0}-{1}", AnalyticsEvent.CloseWindow, windowName));
        }

        public static void WindowSpentTime(string windowName, float duration)
        {
            // Passes the duration as the event's value, so time can be summed per window name.
            GameAnalytics.NewDesignEvent(string.Format("{0}-{1}", AnalyticsEvent.WindowSpentTime, windowName), duration);
        }

        public static void OpenPage(string pageName)
        {
            GameAnalytics.NewDesignEvent(string.Format("{0}-{1}", AnalyticsEvent.OpenPage, pageName));
        }

        public static void ClosePage(string pageName)
        {
            GameAnalytics.NewDesignEvent(string.Format("{0}-{1}", AnalyticsEvent.ClosePage, pageName));
        }

        public static void PageSpentTime(string pageName, float duration)
        {
            GameAnalytics.NewDesignEvent(string.Format("{0}-{1}", AnalyticsEvent.PageSpentTime, pageName), duration);
        }

        public static void OpenTable(string tableName)
        {
            GameAnalytics.NewDesignEvent(string.Format("{0}-{1}", AnalyticsEvent.OpenTable, tableName));
        }

        public static void AdClicked()
        {
            GameAnalytics.NewDesignEvent(AnalyticsEvent.AdClicked.ToString());
        }

        public static void AdClosed()
        {
            GameAnalytics.NewDesignEvent(AnalyticsEvent.AdClosed.ToString());
        }

        public static void WatchVideoClicked()
        {
            GameAnalytics.NewDesignEvent(AnalyticsEvent.WatchVideoClicked.ToString());
        }

        public static void Purchase(PurchaseEventArgs e, Receipt receipt)
        {
            var currencyCode = e.purchasedProduct.metadata.isoCurrencyCode;

            var cartType = e.purchasedProduct.definition.type.ToString();
            var itemId = e.purchasedProduct.definition.storeSpecificId;

            var googlePlayReceipt = (GooglePlayReceipt)receipt;

            // The price is sent in minor units by multiplying by 100 and truncating, e.g. 4.99
            // becomes 499. The payload and signature come from the Google Play receipt.
            GameAnalytics.NewBusinessEventGooglePlay(currencyCode, (int)(e.purchasedProduct.metadata.localizedPrice * 100), cartType, itemId, KEY_STORE, googlePlayReceipt.Payload, googlePlayReceipt.Signature);
        }

        public static void PurchaseAppStore(PurchaseEventArgs e, GooglePlayReceipt receipt)
        {
            var currencyCode = e.purchasedProduct.metadata.isoCurrencyCode;

            var cartType = e.purchasedProduct.definition.type.ToString();
            var itemId = e.purchasedProduct.definition.storeSpecificId;
        }
    }
}
