/*
 * Drives the screen where a player sets up a four-seat table, either their own or one they are
 * joining. MyTable or TryJoinTable sets the mode before the screen opens; StartOpen then builds a
 * fresh CreateTablePreparing, which holds the server work, and fills the seats. The public seat
 * and score methods redraw single seats and the score toggle. One timer slot, pauseCoroutine,
 * gives an invited friend six seconds before the invite is declined.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.Localization;
using Tarneeb.MainMenu.Avatar;
using Tarneeb.MainMenu.Table;
using Tarneeb.Notification;
using Tarneeb.Server;
using Tarneeb.Utils;
using UnityEngine;

namespace Tarneeb.MainMenu {

    /// <summary>
    /// Immutable record of which table and seat to join; passing one to TryJoinTable puts the next
    /// open into join mode.
    /// </summary>
    public class  JoinToTableData{

        public JoinToTableData(string tableId, GameTables tableKey, int place) {
            this.tableId = tableId;
            this.tableKey = tableKey;
            this.place = place;
        }
        public string tableId{ get; private set; }

        public GameTables tableKey{ get; private set; }

        public int place{ get; private set; }
    }

    public class CreateTableTable : ShowTable {
        [SerializeField]
        private TextMeshLocalization[] Score;
        [SerializeField]
        private TextMeshLocalization SwagNeed;
        [SerializeField]
        private TextMeshLocalization[] Players;
        [SerializeField]
        private ProfileAvatarUIObject[] Icons;
        [SerializeField]
        private tk2dSprite[] Plus;
        [SerializeField]
        private tk2dUIToggleButtonGroup scoreGroup;
        [SerializeField]
        private BoxCollider[] scoreButtons;
        [SerializeField]
        private AdList AddList;

        private CreateTablePreparing createTablePreparing;
        private bool blockUI = false;
        /// <summary>
        /// Set by TryJoinTable and cleared by MyTable; StartOpen reads it to choose between
        /// fetching an existing table and building a new one.
        /// </summary>
        private JoinToTableData joinToTableData = null;

        private bool _secondStart;
        private IEnumerator pauseCoroutine;
        private string addFriendID;

        protected override void StartOpen() {
            // Status and scores are drawn and names cleared, and a new CreateTablePreparing is
            // made on every open, so nothing from an earlier open is reused.
            CheckTableStatus();
            ShowScore();
            ClearTable();
            createTablePreparing = new CreateTablePreparing(this, TableKey);
            if(joinToTableData != null){
                createTablePreparing.GetTableFromServer(joinToTableData.tableId, joinToTableData.place);
                blockUI = true;
            }
            else{
                // Own table: seat 0 is the local player and seats 1 to 3 show an empty invite
                // slot. Plus has one entry per non-host seat, hence Plus[i-1].
                for (int i = 0; i < 4; i++) {
                    if (i == 0) {
                        ShowFriendOrBot(PlayerData.Instance.GetName(), PlayerData.Instance.GetId(), 0);
                    }
                    else {
                        ShowFriendOrBot(string.Empty, AvatarTypeConfig.AVATAR_DEFAULT, i);
                        Players[i].SetText(TextKeys.NWCT6);
                        Plus[i-1].gameObject.SetActive(true);
                    }
                }
                blockUI = false;
            }
        }

        private void OnDisable() {
            _secondStart = false;
            // Stopping the timer here means closing the screen never sends a late decline.
            MyStopCoroutine(ref pauseCoroutine);
        }



        public void MyTable(){
            ScoreButtonsEnable(true);
            joinToTableData = null;
        }

        public void TryJoinTable(JoinToTableData joinToTableData){
            ScoreButtonsEnable(false);
            this.joinToTableData = joinToTableData;
        }

        public void TryAddPlayerToTable(string friendId, string place) {
            createTablePreparing.TryAddPlayerToTable(friendId, place);
        }

        public void LeaveTable(Action nextAction){
            createTablePreparing.LeaveTable(nextAction);
        }

        private void OpenAddPlayerToTable(string playerId) {
            MM.OpenNewWindow(WindowsType.PlayerList);
            AddList.key = playerId;
            // The handler is removed first, so a list closed without a selection and opened
            // again holds it once; Open removes it after an unblocked selection.
            AddList.AddFreend -= Open;
            AddList.AddFreend += Open;
        }

       

        /// <summary>
        /// Fires when a friend is picked in the list; while blockUI is set, the pick is ignored and
        /// the handler stays subscribed.
        /// </summary>
        private void Open(string playerId){
            if(blockUI)
                return;
            AddList.gameObject.SetActive(false);
            MM.OpenNewWindow(WindowsType.AddPlayersToTable,this,playerId);
            AddList.AddFreend -= Open;
        }



        private void ButtonCreateTable() {
            if(blockUI)
                return;
            // A result of 0 opens ShowNotWindow, 2 shows a single-button notice, and any other
            // value needs no action here.
            int result = createTablePreparing.CreateTable();
            if (result == 0) {
                ShowNotWindow();
                return;
            }
            if (result == 2)
            {
                NotificationData notifData = new NotificationData();
                notifData.SetTitleKey(TextKeys.mes15);
                notifData.SetDescription(TextKeys.fr22);
                notifData.SetButtons(new int[] { 2 });
                NotifacationMeneger.Instance.ShowNotification(notifData);
                return;
            }
        }


        private void NoSwagPoints() {
            NoSwag();
        }

        private void NewGameScore() {
            if(createTablePreparing == null){
                return;
            }
            // Toggle indexes 0 to 2 map to the three GameData scores; any other index falls back
            // to GetScore(0).
            switch (scoreGroup.SelectedIndex) {
                case 0:
                    createTablePreparing.SendNewScore(GameData.Instance.GetScore(0));
                    break;
                case 1:
                    createTablePreparing.SendNewScore(GameData.Instance.GetScore(1));
                    break;
                case 2:
                    createTablePreparing.SendNewScore(GameData.Instance.GetScore(2));
                    break;
                default:
                    createTablePreparing.SendNewScore(GameData.Instance.GetScore(0));
                    break;
            }
        }

        public void ShowNewScore(int score) {
            // Reverse of NewGameScore: a score equal to GetScore(1) selects 1, GetScore(2) selects
            // 2, and anything else selects 0.
            if (score == GameData.Instance.GetScore(1)) {
                scoreGroup.SelectedIndex = 1;
                return;
            } else if (score == GameData.Instance.GetScore(2)) {
                scoreGroup.SelectedIndex = 2;
                return;
            } else {
                scoreGroup.SelectedIndex = 0;
                return;
            }
        }

        /// <summary>
        /// An empty seat (default avatar) gets a full-size icon, its plus sign and the invite text,
        /// so tablePlace must then be 1 to 3. A real player's avatar is drawn at 0.6 scale. Any
        /// pending invite timer stops, since the seat is settled.
        /// </summary>
        public void ShowFriendOrBot(string name, string playerID, int tablePlace) {
            Players[tablePlace].GetTextMesh().color = Color.green;
            Players[tablePlace].SetString(name);
            ProfileAvatarManager.Instance.GetPlayerAvatar(Icons[tablePlace],playerID); 
            if (playerID == AvatarTypeConfig.AVATAR_DEFAULT) {
                Icons[tablePlace].SetScale(new Vector3(1f, 1f, 1f));
                Plus[tablePlace - 1].gameObject.SetActive(true);
                Players[tablePlace].SetText(TextKeys.NWCT6);
            }
            else{
                Icons[tablePlace].SetScale(new Vector3(.6f, .6f, .6f));
            }
           
            MyStopCoroutine(ref pauseCoroutine);
        }

        public void ShowFriendTryingAttach(string name, string playerID, int tablePlace) {
            Players[tablePlace].GetTextMesh().color = new Color(0f, 1f, 0f, 1f);

            Players[tablePlace].SetString("...");
            ProfileAvatarManager.Instance.GetPlayerAvatar(Icons[tablePlace],playerID); 
            Icons[tablePlace].SetScale(new Vector3(.6f, .6f, .6f));

            _secondStart = true;
            // The timer starts only for a non-empty id and only if no other timer is running, so a
            // second invite during the wait gets no timer of its own.
            if(!string.IsNullOrEmpty(playerID))
                MyStartCoroutine(ref pauseCoroutine, AddPause(playerID));
            
        }


        /// <summary>
        /// If ShowFriendOrBot or a removal stops this coroutine first, the decline is never sent.
        /// When the wait ends the timer is cleared, so the next invite starts its own.
        /// </summary>
        private IEnumerator AddPause(string id){
            yield return new WaitForSeconds(6);
            pauseCoroutine = null;
            // After the wait, the pending friend request for this id is looked up and declined;
            // the local request is removed only in the server callback.
            string friendRequestId = PlayerData.Instance.CheckFriendRequest(id);
            ServerData.Instance.DeclineFriendRequest(friendRequestId, () => {PlayerData.Instance.RemoveFriendsRequest(PlayerData.Instance.GetFriendsIdRequest(friendRequestId));});
        }

        /// <summary>
        /// Returns false and leaves the enumerator unstarted when the slot is busy; two quick
        /// invites therefore start one timer, for the first id.
        /// </summary>
        private bool MyStartCoroutine(ref IEnumerator coroutine, IEnumerator enumerator) {
            if (coroutine == null) {
                coroutine = enumerator;
                StartCoroutine(coroutine);
                return true;
            }
            else {
                return false;
            }
        }

        /// <summary>
        /// Does nothing on an empty slot, so callers may stop without checking first.
        /// </summary>
        private void MyStopCoroutine(ref IEnumerator coroutine) {
            if (coroutine != null) {
                StopCoroutine(coroutine);
                coroutine = null;
            }
        }



        /// <summary>
        /// Resets the seat to the invite placeholder but, unlike the overload below, leaves any
        /// running timer alone.
        /// </summary>
        public void RemoveFriendFromTable(int tablePlace) {
            Players[tablePlace].SetText(TextKeys.NWCT6);
            ProfileAvatarManager.Instance.GetPlayerAvatar(Icons[tablePlace],AvatarTypeConfig.AVATAR_DEFAULT);
            Icons[tablePlace].SetScale(new Vector3(1f, 1f, 1f));
        }

        public void RemoveFriendFromTable(string name,int tablePlace){
            Players[tablePlace].SetText(TextKeys.NWCT6);
            ProfileAvatarManager.Instance.GetPlayerAvatar(Icons[tablePlace],AvatarTypeConfig.AVATAR_DEFAULT);
            Icons[tablePlace].SetScale(new Vector3(1f, 1f, 1f));
            MyStopCoroutine(ref pauseCoroutine);
        }



        public IList<string> GetParticipants() {
            return createTablePreparing.GetAllParticipant();
        }


        private void ShowScore() {
            // Relies on AllScore having at least as many entries as Score has labels.
            for (int i = 0; i < Score.Length; i++) {
                Score[i].SetString(AllScore[i], false);
            }
        }

        private void CheckTableStatus() {
            SwagNeed.SetString(GameData.Instance.GetTableSwagNeed(TableKey), false);
            CheckTable();
            // The title icon position is chosen from On's active state as it stands after
            // CheckTable.
            ChangePositionForCreateTable(On.activeSelf);
        }

        private void ClearTable() {
            foreach (var item in Players) {
                item.GetTextMesh().text = string.Empty;
                
            }
        }

        private void ScoreButtonsEnable(bool enable){
            foreach (var item in scoreButtons)
            {
                // Disabling the colliders stops the score toggle from being changed, as
                // TryJoinTable does in join mode.
                item.enabled = enable;
            }
        }

        private void ChangePositionForCreateTable(bool on) {
            // When On is active, the icon sits at one fixed place; otherwise each table key has
            // its own offset, and an unlisted key leaves it at the origin.
            if (on) {
                TitleIcon.transform.localPosition = new Vector3(2.35f, 3f);
            }
            else {
                Vector3 pos = Vector3.zero;
                switch (TableKey) {
                    case GameTables.T1 :
                        pos = new Vector3(.0f, .7f);
                        break;
                    case GameTables.T2 :
                        pos = new Vector3(.0f, 1.4f);
                        break;
                    case GameTables.T3 :
                        pos = new Vector3(.0f, 3.5f);
                        break;
                    case GameTables.T4 :
                        pos = new Vector3(.0f, 3.25f);
                        break;
                    case GameTables.T5 :
                        pos = new Vector3(.0f, 1.8f);
                        break;
                    case GameTables.T6 :
                        pos = new Vector3(.0f, 3.8f);
                        break;
                }
                TitleIcon.transform.localPosition = pos;
            }
        }
    }
}
