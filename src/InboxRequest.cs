/*
 * Builds the inbox list of invites each time the panel is enabled. OnEnable wires the accept-all
 * button, hides the mail badge and calls RebuildState. RebuildState asks the server for invites
 * and creates one prefab row per invite, stacked downward and kept in a dictionary keyed by its
 * mail data. Accepting one row or all rows sends the ids to the server, then destroys every row
 * through OnDisable and requests the list again.
 */
using System.Collections.Generic;
using GameSparks.Core;
using Tarneeb.MainMenu.Mail;
using Tarneeb.Server;
using UnityEngine;

public class InboxRequest: MonoBehaviour
{
    [SerializeField]
    private GameObject              Content;

    [SerializeField]
    private GameObject              InboxItemPrefab;

    [SerializeField]
    private tk2dUIScrollableArea    ScrolArea;

    [SerializeField]
    private TMPro.TextMeshPro       InboxCounter;

    [SerializeField]
    private tk2dButton              AcceptAndSendAllInboxButton;

    private const float             giftUIObjectHeight = 2.5f;
    private Vector3                 startPosition;
    private int                     availableGifts;

    /// <summary>
    /// Each row's data maps to its spawned object, so rows can be destroyed and their ids
    /// collected.
    /// </summary>
    private readonly Dictionary<MailData, GameObject> _mailData = new Dictionary<MailData, GameObject>();
    

    void OnEnable()
    {
        // Removed first, so a re-enable keeps one handler for the button.
        AcceptAndSendAllInboxButton.ButtonPressedEvent -= OnAcceptAndSendAllGiftsButton;
        AcceptAndSendAllInboxButton.ButtonPressedEvent += OnAcceptAndSendAllGiftsButton;
        // Opening the inbox counts as seeing the mail, as the gifts list does for its badge.
        InMail.instance.HideGiftsCounter();
        RebuildState();
    }

    void OnDisable()
    {
        foreach (var kp in _mailData)
        {
            Destroy(kp.Value);
        }
        _mailData.Clear();
    }

    private void RebuildState()
    {
              
        Debug.Log("Get Inbox invites");
        InBoxMetods.GetInvites((itemList) =>
        {         
            // The reply may arrive after this object was destroyed; Unity's overloaded equality
            // makes a destroyed component compare equal to null, so no rows are built then.
            if (this == null)
            {
                return;
            }

            foreach (GSData invite in itemList)
            {                
                Debug.Log("Item get invite: " + invite.GetString("receiverId"));

                // The receiver id fills both the mail id and the sender id, so accepting a row
                // sends that id back; the date is fixed.
                MailData mail = new MailData("20", invite.GetString("receiverId"), invite.GetString("receiverId"), invite.GetString("receiverPlayerName"));
                GameObject gObject = GameObject.Instantiate(InboxItemPrefab);
                GiftItem gitItem = gObject.GetComponent<GiftItem>();
                gitItem.SetData(mail);
                gitItem.ThisMail = true;
                gitItem.BackAction = OnInMailAcceptButton;
                
                // Rows stack downward by 2.5 units each: the third row (Count 2) sits at
                // startPosition.y - 5.
                gObject.transform.localPosition = new Vector3(0, startPosition.y + (_mailData.Count * (-giftUIObjectHeight)), 0); ;
                gObject.transform.SetParent(Content.transform, false);
                gObject.transform.localScale = Vector3.one;

                gObject.SetActive(true);
                _mailData.Add(mail, gObject);
            }           
            // Length is the row count plus one, times 2.5, less 8.75; three rows give 2.5 * 4 -
            // 8.75 = 1.25. Value 0 resets the scroll position.
            ScrolArea.ContentLength = giftUIObjectHeight * (_mailData.Count + 1) - 8.75f;
            ScrolArea.Value = 0;
        });
    }

    private void OnAcceptAndSendAllGiftsButton(tk2dButton source)
    {
        if (_mailData.Count > 0)
        {
            List<string> mailIds = new List<string>();
            foreach (KeyValuePair<MailData, GameObject> kp in _mailData)
            {
                mailIds.Add(kp.Key.MailId);
            }
           

            if (mailIds.Count > 0)
            {
                InBoxMetods.SetInvitesAccepted(mailIds);
            }
        }else
        {
            Debug.Log("Inbox sources is empty");
        }
        // Clearing the rows first keeps the old rows from being shown again beside the fresh list.
        OnDisable();
        RebuildState();

    }
    private void OnInMailAcceptButton(string mailID)
    {
        List<string> mailIds = new List<string>();
        mailIds.Add(mailID);
        InBoxMetods.SetInvitesAccepted(mailIds);
        OnDisable();
        RebuildState();
    }
}
