/*
 * Refills a list of invite candidates for a table each time the window is enabled. OnEnable clears
 * earlier rows, then clones the template row for a bot entry at the top and for each accepted
 * friend not already seated. Every row receives the CreateTableTable and the text of the second
 * Param value. Param must therefore hold the table at index 0 and a second value at index 1 before
 * the window is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using Tarneeb.Data;
using Tarneeb.Data.Friends;
using Tarneeb.Utils;

namespace Tarneeb.MainMenu
{
    public class AddPlayersToTable : Window
    {
        [SerializeField] public GameObject Content;
        [SerializeField] public GameObject Example;
        [SerializeField] private tk2dUIScrollableArea scrolArea;
        [SerializeField] private AdList AddList;
        private const float scrolAreaOneContentLenght = 2.2f;
        private const float space = -2f;

        private void OnEnable()
        {
            DeleteAllItems();
            CreateTableTable TableParam = Param[0] as CreateTableTable;
            float y = Example.transform.localPosition.y;
            float x = Example.transform.localPosition.x;
            float z = Example.transform.localPosition.z;
            IDictionary<string, FriendData> allFriends = PlayerData.Instance.GetAllFriends();
            // Example: 8 friends give a content length of 6.6. The count includes friends who are
            // skipped below.
            scrolArea.ContentLength = scrolAreaOneContentLenght * (allFriends.Count - 5);
            GameObject BotItem = Instantiate(Example);
            BotItem.transform.parent = Content.transform;
            BotItem.transform.localPosition = new Vector3(x, y, z);
            BotItem.GetComponent<AddPlayersToTableItem>().SetData(null, "BOT", 0, "bot", TableParam, Param[1].ToString());
            BotItem.SetActive(true);
            Example.SetActive(false);
            // Friend rows start at 1 because the bot row takes slot 0. Skipped friends leave no
            // gap, since i only advances for rows that are added.
            int i = 1;
            foreach (FriendData friend in allFriends.Values)
            {
                if (TableParam.GetParticipants().Contains(friend.GetId()))
                    continue;
                if (!friend.GetIsFriend())
                    continue;
                GameObject TableItem = Instantiate(Example);
                TableItem.transform.parent = Content.transform;
                TableItem.transform.localPosition = new Vector3(x, y + i * space, z);
                TableItem.GetComponent<AddPlayersToTableItem>().SetData(friend, friend.GetName(), friend.GetTrophies(), friend.GetId(), Param[0] as CreateTableTable, Param[1].ToString());
                TableItem.SetActive(true);
                i++;
            }
        }

        private void DeleteAllItems()
        {
            // Child 0 is always kept and every later child is destroyed. Destroy is deferred to
            // the end of the frame, so childCount does not shrink while the loop runs.
            if (Content.transform.childCount == 1)
                return;
            for (int i = 1; i < Content.transform.childCount; i++)
                Destroy(Content.transform.GetChild(i).gameObject);
        }

        private void Hide()
        {
            AddList.AddFreend = null;
            gameObject.SetActive(false);
        }
    }
}
