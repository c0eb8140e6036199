// Stand-in for GameAnalyticsSDK (GameAnalytics SDK): prints each event it is given.
using UnityEngine;

namespace GameAnalyticsSDK
{
    /// <summary>
    /// Each method only logs; the real SDK queues and sends the event.
    /// </summary>
    public class GameAnalytics : MonoBehaviour
    {
        public static void NewDesignEvent(string eventName)
        {
            Debug.Log("GA> NewDesignEvent " + eventName);
        }

        public static void NewDesignEvent(string eventName, float eventValue)
        {
            Debug.Log("GA> NewDesignEvent " + eventName + " " + eventValue);
        }

        public static void SetFacebookId(string facebookId)
        {
            Debug.Log("GA> SetFacebookId " + facebookId);
        }

        public static void NewBusinessEventGooglePlay(string currency, int amount, string itemType, string itemId, string cartType, string receipt, string signature)
        {
            Debug.Log("GA> NewBusinessEventGooglePlay " + string.Join(" ", currency, amount, itemType, itemId, cartType, receipt, signature));
        }
    }
}
