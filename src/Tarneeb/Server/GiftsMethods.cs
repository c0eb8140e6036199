/*
 * Sends the gift-related GameSparks log events ("sendGift", "availableGifts", "receivedGifts",
 * "consumeGift") and reports each result through static Action fields that other code subscribes
 * to. Every request is asynchronous, so results only appear later inside the response callback,
 * never as return values. A successful send or consume starts GetAvailableGifts, whose fresh count
 * then arrives through OnReceivedGiftsCount. Consuming a gift also credits soft currency through
 * PlayerData before OnConsumedGift is raised. Most failures are only logged; a failed send instead
 * shows the player a notification with an Ok button.
 */
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using GameSparks.Core;
using System;
using System.Collections.Generic;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.MainMenu.Mail;
using Tarneeb.Notification;
using Tarneeb.Utils;
using UnityEngine;

namespace Tarneeb.Server
{
    public static class GiftsMethods
    {
        /// <summary>
        /// Raised with the value of the "availableGifts" script data key after each successful
        /// GetAvailableGifts response.
        /// </summary>
        public static Action<int> OnReceivedGiftsCount;
        /// <summary>
        /// Raised after the server accepts a sendGift request, just before the count refresh is
        /// started.
        /// </summary>
        public static Action GiftsWasSended;


        /// <summary>
        /// Raised with the list built by GSDataToGiftData from a successful receivedGifts response.
        /// </summary>
        public static Action<List<MailData>> OnRecievedGiftsList;

        /// <summary>
        /// Raised with a one-entry dictionary that maps the consumed gift id returned by the server
        /// to its reward.
        /// </summary>
        public static Action<Dictionary<string, int>> OnConsumedGift;

        public static void SendGiftToFriend(string recipientPlayerID)
        {
            // A null or empty id is rejected locally: no request is sent and no event is raised.
            if (!String.IsNullOrEmpty(recipientPlayerID))
            {
                new LogEventRequest().SetEventKey("sendGift")
                .SetEventAttribute("recipientId", recipientPlayerID).Send(response =>
                {
                    // On error the player sees a notification with a single Ok button, and neither
                    // GiftsWasSended nor a count refresh happens.
                    if (response.HasErrors)
                    {
                        NotificationData data = new NotificationData();
                        data.SetTitleKey(TextKeys.mes15);
                        data.SetDescription(TextKeys.mes16);
                        data.SetButtons(new int[] {(int)ConstButtonsIndex.Ok});
                        NotifacationMeneger.Instance.ShowNotification(data);
                    }
                    else
                    {
                        ActionHelper.CallAction(GiftsWasSended);
                        // The refreshed count arrives later through OnReceivedGiftsCount, so
                        // GiftsWasSended subscribers always run before they see the new count.
                        GetAvailableGifts();
                    }
                });
            }
            else
            {
                Debug.LogError("Recipient ID is null or Empty!");
            }
        }

        public static void GetAvailableGifts()
        {
            new LogEventRequest().SetEventKey("availableGifts").Send(response =>
            {
                if (response.HasErrors)
                {
                    Debug.LogError("Error while Available Gifts Request!");
                }
                else
                {
                    // The count comes from the server script's "availableGifts" key, unwrapped
                    // from the nullable int with .Value.
                    int giftsCount = response.ScriptData.GetInt("availableGifts").Value;
                    ActionHelper.CallAction(OnReceivedGiftsCount, giftsCount);
                }
            });
        }

        /// <summary>
        /// The body is empty, so calling this sends no request and raises no event.
        /// </summary>
        public static void GetFriendsListPendingInvite(string playerID)
        {
        }

        public static void GetReceivedGifts()
        {
            // Both lists are replaced inside the callback; the method returns before any response
            // arrives.
            List<GSData> receivedGiftsDataList = new List<GSData>();
            List<MailData> giftsList = new List<MailData>();
            new LogEventRequest().SetEventKey("receivedGifts").Send(response =>
            {
                if (response.HasErrors)
                    Debug.LogError("Error, while try to obtain recieved gifts: " + response.Errors.JSON);
                else
                {
                    Debug.Log(response.ScriptData.ToString());
                    receivedGiftsDataList = response.ScriptData.GetGSDataList("receivedGifts");
                    giftsList = GSDataToGiftData(receivedGiftsDataList);
                    ActionHelper.CallAction(OnRecievedGiftsList, giftsList);
                }
            });
        }

        /// <summary>
        /// watchedVideo is forwarded unchanged as an event attribute next to the gift id.
        /// </summary>
        public static void ConsumeGifts(string giftID, int watchedVideo)
        {
            String consumedGiftID = string.Empty;
            int consumedGiftReward = 0;
            new LogEventRequest().SetEventKey("consumeGift").SetEventAttribute("giftId", giftID)
                .SetEventAttribute("watchedVideo", watchedVideo).Send(response =>
                {
                    if (response.HasErrors)
                    {
                        Debug.LogError("Error, while consume Gift request!");
                    }
                    else
                    {
                        consumedGiftReward = response.ScriptData.GetInt("reward").Value;
                        // The id placed in the result dictionary is the one the server returns,
                        // not the giftID argument.
                        consumedGiftID = response.ScriptData.GetString("giftId");
                        Dictionary<string, int> consumedGiftResult = new Dictionary<string, int>
                            {{consumedGiftID, consumedGiftReward}};
                        // Currency is credited before the count refresh starts and before
                        // OnConsumedGift is raised.
                        PlayerData.Instance.ChangeSoftCurrency(consumedGiftReward);
                        GetAvailableGifts();
                        ActionHelper.CallAction(OnConsumedGift, consumedGiftResult);
                    }
                });
        }

        /// <summary>
        /// Maps each GSData entry, in order, to a MailData built from its date, giftId, senderId
        /// and senderName strings; an empty input list gives an empty result.
        /// </summary>
        private static List<MailData> GSDataToGiftData(List<GSData> gsData)
        {
            List<MailData> gifts = new List<MailData>();
            foreach (GSData data in gsData)
            {
                MailData gift = new MailData(
                    data.GetString("date"),
                    data.GetString("giftId"),
                    data.GetString("senderId"),
                    data.GetString("senderName"));
                gifts.Add(gift);
            }

            return gifts;
        }
    }
}
