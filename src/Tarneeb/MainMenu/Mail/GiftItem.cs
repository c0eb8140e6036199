/*
 * Drives one gift row in the mail list. SetData stores the MailData that every other member reads,
 * and fills the date, sender name and avatar. AcceptGift either opens a notification whose answer
 * decides how the gift is consumed, or, when ThisMail is set, passes the gift id once to
 * BackAction. Every answer to the notification also sends a gift back to the sender.
 * OpenFriendProfile fetches the sender's data and opens the profile window.
 */
using UnityEngine;
using TMPro;
using Tarneeb.Localization;
using Tarneeb.Enums;
using Tarneeb.MainMenu.Avatar;
using Tarneeb.Server;
using System;
using Tarneeb.Notification;
using Tarneeb.Ads;

namespace Tarneeb.MainMenu.Mail
{
    public class GiftItem : MonoBehaviour
    {

        [SerializeField]
        private TextMeshPro dateText;
        [SerializeField]
        private TextMeshLocalization senderName;
        [SerializeField]
        private ProfileAvatarUIObject avatar;

        private MailData mailData;
        /// <summary>
        /// This reads mailData, so it only works after SetData.
        /// </summary>
        public string GiftID { get { return mailData.MailId; } }

        public bool ThisMail;

        public Action<string> BackAction;

        public void SetData(MailData mailData)
        {
            this.mailData = mailData;
            dateText.text = mailData.Date;
            senderName.SetString(mailData.SenderName, true);

            // Without an assigned avatar object, the avatar fetch is skipped.
            if (avatar == null)
                return;

            ProfileAvatarManager.Instance.GetPlayerAvatar(avatar, mailData.SenderId);

        }
        public MailData GetGiftData()
        {
            return mailData;
        }

        public void OpenFriendProfile()
        {
            ServerData.Instance.GetFullFriendData(mailData.SenderId, ShowFriendProfile);
        }

        public void AcceptGift()
        {
            if (!ThisMail)
            {
                NotificationData data = new NotificationData();
                data.SetTitleKey(TextKeys.NotW14);
                data.SetDescription(TextKeys.mes13);
                data.SetImgName("GiftIcon");
                data.SetButtons(new int[] { 2, 5 });
                data.SetNextAction(AcceptGiftCallback);
                NotifacationMeneger.Instance.ShowNotification(data);
            }

            else
            {
                if (BackAction != null)
                {
                    BackAction.Invoke(GiftID);

                }
                // Cleared after the call, so a second AcceptGift does nothing until a new
                // BackAction is assigned.
                BackAction = null;
            }
        }

        private void AcceptGiftCallback(int response)
        {
            // Answer 0 plays a rewarded video and consumes the gift with the video's result; any
            // other answer consumes it at once with 0.
            if (response == 0)
            {
                ShowVideoToPlayer();
            }
            else
            {
                GiftsMethods.ConsumeGifts(mailData.MailId, 0);
            }
            // The return gift is sent for either answer, without waiting for the video to finish.
            GiftsMethods.SendGiftToFriend(mailData.SenderId);
        }

        private void ShowFriendProfile(GameSparks.Api.Responses.LogEventResponse response)
        {
            // The profile is stored and opened only when the mail carries a sender id.
            if (!string.IsNullOrEmpty(mailData.SenderId))
            {
                Data.PlayerData.Instance.UpdateFriends(mailData.SenderId, response);
                MainMenuController.instance.OpenNewWindow(WindowsType.FriendProfile, mailData.SenderId);
            }
            else
            {
                Debug.LogError("gifdData.senderID is null or empty!");
            }
        }

        private void ShowVideoToPlayer()
        {
            AdsController.instance.RequestRewardedVideo(VideoAdsType.GiftAdsReward, (response) =>
            {
                GiftsMethods.ConsumeGifts(mailData.MailId, response);
            });
        }
    }
}
