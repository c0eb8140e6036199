/*
 * Lists received gifts, filters them by sender name, and accepts gifts while sending one back to
 * each sender. OnEnable finds missing child references, subscribes to the button and name field,
 * hands callbacks to the server gift methods, and requests the available count and the gift list.
 * The list callback rebuilds one prefab row per mail. The consume callback removes each consumed
 * row, shows a reward notification and asks for the list again. OnDisable destroys the rows and
 * unsubscribes.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Tarneeb.MainMenu.Mail
{
    public class GiftsRequest : MonoBehaviour
    {
        [SerializeField]
        private GameObject              content;

        [SerializeField]
        private GameObject              giftItemPrefab;

        [SerializeField]
        private tk2dUIScrollableArea    scrolArea;

        [SerializeField]
        private TMPro.TextMeshPro       giftsCounter;

        [SerializeField]
        private Utils.EnterTextFix      friendNameInputField;

        [SerializeField]
        private tk2dButton              acceptAndSendAllGiftsButton;

        private const float             giftUIObjectHeight = 2.5f;
        Vector3 startPosition;
        int availableGifts;

        /// <summary>
        /// Maps each mail to its row; whether the filter leaves a row visible decides whether
        /// accept-all includes it.
        /// </summary>
        Dictionary<MailData, GameObject> giftsData = new Dictionary<MailData, GameObject>();
        /// <summary>
        /// Holds one mail id per sender so each friend gets one gift back per press. It is cleared
        /// at each press, so only that press's senders are sent to.
        /// </summary>
        Dictionary<string, string> giftsIDBySenderID = new Dictionary<string, string>();

        void OnEnable()
        {
            if (giftsCounter == null)
            {
                // These lookups are fallbacks for fields left empty in the inspector and find
                // children by these names.
                giftsCounter = transform.FindChild("GiftsCounterValue").GetComponent<TMPro.TextMeshPro>();
            }
            if (acceptAndSendAllGiftsButton == null)
            {
                acceptAndSendAllGiftsButton = transform.FindChild("AcceptAndSendAllGiftsButton").GetComponent<tk2dButton>();
            }

            // OnDisable removes this handler, so each enable adds just one.
            acceptAndSendAllGiftsButton.ButtonPressedEvent += OnAcceptAndSendAllGiftsButton;

            // Callbacks are assigned, not added, so this panel replaces any earlier receiver; each
            // is set before its request goes out.
            Server.GiftsMethods.OnReceivedGiftsCount = OnAvailableGiftsCountReceived;
            Server.GiftsMethods.GetAvailableGifts();

            Server.GiftsMethods.OnRecievedGiftsList = CreateGiftsRequestList;
            Server.GiftsMethods.OnConsumedGift = RemoveConsumedGift;
            Server.GiftsMethods.GetReceivedGifts();

            // Opening the gifts list counts as seeing the gifts, so the main menu badge and its
            // count reset.
            GiftRecievedNotifier.instance.HideGiftsCounter();
            friendNameInputField.TextChanged += FilterGiftByFriendName;
        }

        void OnDisable()
        {
            ClearGifts();

            friendNameInputField.TextChanged -= FilterGiftByFriendName;
            acceptAndSendAllGiftsButton.ButtonPressedEvent -= OnAcceptAndSendAllGiftsButton;
        }

        private void OnAcceptAndSendAllGiftsButton(tk2dButton source)
        {
            // With no gifts available by the last count, a press does nothing.
            if (availableGifts > 0)
            {
                giftsIDBySenderID.Clear();
                foreach (var kp in giftsData)
                {
                    // Only rows the name filter left visible are used, and the first mail
                    // enumerated for each sender is the one consumed.
                    if (kp.Value.activeInHierarchy && !giftsIDBySenderID.ContainsKey(kp.Key.SenderId))
                    {
                        giftsIDBySenderID.Add(kp.Key.SenderId, kp.Key.MailId);
                    }
                }

                foreach (var kp in giftsIDBySenderID)
                {
                    Server.GiftsMethods.SendGiftToFriend(kp.Key);
                    // Each sender gets one gift back and one of their mails is consumed; their
                    // other mails stay.
                    Server.GiftsMethods.ConsumeGifts(kp.Value, 0);
                }
            }
        }

        private void OnAvailableGiftsCountReceived(int availableGiftsCount)
        {
            availableGifts = availableGiftsCount;

            // The button's collider is disabled on a zero count and enabled again on a later one.
            if (availableGifts == 0)
            {
                DisableSendAllButton();
            }
            else
            {
                acceptAndSendAllGiftsButton.GetComponent<BoxCollider>().enabled = true;
            }

            if (giftsCounter != null)
            {
                giftsCounter.text = availableGifts.ToString();
            }
        }

        private void DisableSendAllButton()
        {
            acceptAndSendAllGiftsButton.GetComponent<BoxCollider>().enabled = false;
        }

        void CreateNewGiftUIObject(MailData mailData)
        {
            // The row count before adding sets the position: the fourth mail (count 3) sits 7.5
            // below startPosition.y.
            int count = giftsData.Count;
            GameObject gObject = GameObject.Instantiate(giftItemPrefab);
            gObject.GetComponent<GiftItem>().SetData(mailData);

            gObject.transform.localPosition = new Vector3(0, startPosition.y + (count * (-giftUIObjectHeight)), 0); ;
            gObject.transform.SetParent(content.transform, false);
            gObject.transform.localScale = Vector3.one;

            gObject.SetActive(true);
            // MailData defines no equality, so keys compare by reference.
            if (!giftsData.ContainsKey(mailData))
            {
                giftsData.Add(mailData, gObject);
            }

            // The fourth row gives a length of 2.5 * 4 - 8.75 = 1.25.
            scrolArea.ContentLength = giftUIObjectHeight * (count + 1) - 8.75f;
            scrolArea.Value = 0;
        }

        void ClearGifts()
        {
            foreach (var kp in giftsData)
            {
                GameObject.Destroy(kp.Value);
            }

            giftsData.Clear();
        }

        private void CreateGiftsRequestList(List<MailData> giftDataList)
        {
            // The template is hidden and its local position becomes the top row's position; each
            // instance is activated after creation.
            giftItemPrefab.SetActive(false);
            startPosition = giftItemPrefab.transform.localPosition;
            // Old rows are destroyed so a repeated list reply doesn't stack rows twice.
            ClearGifts();

            for (int i = 0; i < giftDataList.Count; i++)
            {
                CreateNewGiftUIObject(giftDataList[i]);
            }
        }

        private void RemoveConsumedGift(Dictionary<string, int> giftRewardByID)
        {
            foreach (var gift in giftRewardByID)
            {
                string giftID = gift.Key;

                foreach (var obj in giftsData)
                {
                    if (obj.Key.MailId == gift.Key)
                    {
                        GameObject.Destroy(obj.Value);
                        // The loop breaks right after the removal, since going on would throw on
                        // the changed dictionary.
                        giftsData.Remove(obj.Key);

                        Notification.NotificationData notificationData = new Notification.NotificationData();
                        notificationData.SetTitleKey(Enums.TextKeys.NotW19);
                        notificationData.SetDescription(Enums.TextKeys.NotW20);
                        notificationData.SetDescription(giftRewardByID[giftID]);
                        notificationData.SetImgName("SoftVerySmall");
                        notificationData.SetButtons(new int[] { 2 });
                        // Runs after the notification is answered and plays the coin animation for
                        // the same amount; giftID is declared inside the loop, so each callback
                        // keeps its own id.
                        notificationData.SetNextAction((success) =>
                        {
                            Debug.Log(giftRewardByID[giftID]);
                            Animations.AnimController.Instance.ShowCoins(giftRewardByID[giftID], Enums.TextKeys.st3);
                        });

                        Notification.NotifacationMeneger.Instance.ShowNotification(notificationData);
                        break;
                    }
                }
            }

            // The list is requested again even when no id matched, which rebuilds the rows through
            // CreateGiftsRequestList.
            Server.GiftsMethods.GetReceivedGifts();
        }

        private void FilterGiftByFriendName(string friendName)
        {
            if (!string.IsNullOrEmpty(friendName))
            {
                foreach (var kp in giftsData)
                {
                    // Matching ignores case and finds the text anywhere in the name; a row hidden
                    // by a longer text is shown again when it matches a shorter one.
                    if (!kp.Key.SenderName.ToLower().Contains(friendName.ToLower()))
                    {
                        kp.Value.SetActive(false);
                    }
                    else
                    {
                        kp.Value.SetActive(true);
                    }
                }
            }
            else
            {
                foreach (var kp in giftsData)
                {
                    kp.Value.SetActive(true);
                }
            }

            // Visible rows are restacked after each change, so hidden rows leave no gaps.
            RefreshGiftsUI();
        }

        private void RefreshGiftsUI()
        {
            int count = 0;
            // The loop starts at child 1, so the first child of content is never moved or counted.
            for (int i = 1; i < content.transform.childCount; i++)
            {
                if (content.transform.GetChild(i).gameObject.activeInHierarchy)
                {
                    content.transform.GetChild(i).localPosition = new Vector3(0, startPosition.y + (count * (-giftUIObjectHeight)), 0);
                    count++;
                }
            }
            // Length follows only the visible rows; two give 2.5 * 3 - 8.75 = -1.25.
            scrolArea.ContentLength = giftUIObjectHeight * (count + 1) - 8.75f;
            scrolArea.Value = 0;
        }
    }

    /// <summary>
    /// Holds one mail; its properties are set only through the constructor.
    /// </summary>
    [System.Serializable]
    public class MailData
    {
        public string Date { get; private set; }
        public string MailId { get; private set; }
        public string SenderId { get; private set; }
        public string SenderName { get; private set; }

        public MailData(string date, string mailId, string senderId, string senderName)
        {
            Date = date;
            MailId = mailId;
            SenderId = senderId;
            SenderName = senderName;
        }
    }
}
