using System;
using System.Collections.Generic;
using GameSparks.Core;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.MainMenu.Avatar;
using Tarneeb.Server;
using Tarneeb.Server.Table;
using Tarneeb.Utils;

namespace Tarneeb.MainMenu.Table
{
    /// <summary>
    /// State of one private table and its glue to ServerTableInvite. Seat 0 is the owner. The owner
    /// prepares the table on the server each time a seat is filled (the full seating is sent),
    /// then invites the friend; a bot is seated at once. A friend who accepted an invite loads the
    /// table, answers "yes" and waits for the owner to start it.
    /// </summary>
    public class CreateTablePreparing
    {
        private const string Bot = "bot";
        private const string BotName = "BOT";

        private readonly CreateTableTable table;
        private readonly GameTables tableKey;

        /// <summary>
        /// Player id per seat ("bot" for a bot, null for an empty seat), the seat's name, and
        /// whether the seat is taken for good (false while an invite is unanswered).
        /// </summary>
        private readonly string[] participants = new string[4];
        private readonly string[] names = new string[4];
        private readonly bool[] attached = new bool[4];

        /// <summary>
        /// Made by the owner on the first seat filled; a joining friend gets it from the invite.
        /// </summary>
        private string tableId;
        private int totalScore;

        public CreateTablePreparing(CreateTableTable table, GameTables tableKey)
        {
            this.table = table;
            this.tableKey = tableKey;
            totalScore = GameData.Instance.GetScore(0);
            participants[0] = PlayerData.Instance.GetId();
            names[0] = PlayerData.Instance.GetName();
            attached[0] = true;

            // Messages of other tables (or of an earlier visit) are told apart by tableId.
            ServerTableInvite.Instance.attachedToTable += FriendAttached;
            ServerTableInvite.Instance.leftTable += FriendLeft;
            ServerTableInvite.Instance.newScore += NewScore;
        }

        /// <summary>
        /// 0: too few coins for the entry fee; 2: a seat is empty or its invite is unanswered;
        /// 1: the game is asked for and starts with ChallengeStartedMessage.
        /// </summary>
        public int CreateTable()
        {
            if (PlayerData.Instance.GetSoftCurrency() < GameData.Instance.GetTableEntryFee(tableKey))
            {
                return 0;
            }

            if (Array.IndexOf(attached, false) >= 0)
            {
                return 2;
            }

            ServerMultiplayer.Instance.CreateTable(tableId);
            return 1;
        }

        public IList<string> GetAllParticipant()
        {
            return participants;
        }

        /// <summary>
        /// The joining friend's path: shows the seating and score stored on the server, takes its
        /// own seat, accepts the invite and listens for the owner starting the game.
        /// </summary>
        public void GetTableFromServer(string tableId, int place)
        {
            this.tableId = tableId;
            ServerMultiplayer.Instance.FollowChallengeStartedMessage();
            ServerTableInvite.Instance.GetTableData(tableId, (data) =>
            {
                totalScore = data.GetInt("TotalScore").Value;
                table.ShowNewScore(totalScore);

                GSData seats = data.GetGSData("Participants");
                for (int i = 0; i < participants.Length; i++)
                {
                    GSData seat = seats.GetGSData(i.ToString());
                    if (seat != null)
                    {
                        ShowSeat(i, seat.GetString("id"), seat.GetString("name"));
                    }
                    else
                    {
                        ClearSeat(i);
                        table.RemoveFriendFromTable(i);
                    }
                }

                ShowSeat(place, PlayerData.Instance.GetId(), PlayerData.Instance.GetName());
                ServerTableInvite.Instance.AttachMeToTable(tableId, place, "yes");
            });
        }

        /// <summary>
        /// place is the seat number as text (the PlayerList window's key). friendId "bot" seats a
        /// bot.
        /// </summary>
        public void TryAddPlayerToTable(string friendId, string place)
        {
            int seat = int.Parse(place);
            participants[seat] = friendId;
            names[seat] = friendId == Bot ? BotName : PlayerData.Instance.GetFriend(friendId).GetName();
            attached[seat] = false;

            if (tableId == null)
            {
                tableId = Guid.NewGuid().ToString();
            }

            ServerTableInvite.Instance.CreateTableOnServer(tableId, tableKey, totalScore, GetParticipantsData(), TablePrepared, friendId, seat);
        }

        public void LeaveTable(Action nextAction)
        {
            ServerTableInvite.Instance.LeaveTable(tableId, () =>
            {
                ServerMultiplayer.Instance.StopListenChallengeStartedMessage();
                ServerTableInvite.Instance.attachedToTable -= FriendAttached;
                ServerTableInvite.Instance.leftTable -= FriendLeft;
                ServerTableInvite.Instance.newScore -= NewScore;
                ActionHelper.CallAction(nextAction);
            });
        }

        /// <summary>
        /// Sent only when the score changes, so showing a score that came from the server does not
        /// send it back. Before the table exists on the server it goes with the first seating.
        /// </summary>
        public void SendNewScore(int score)
        {
            if (score == totalScore)
            {
                return;
            }

            totalScore = score;
            if (tableId != null)
            {
                ServerTableInvite.Instance.NewTotalScore(score, tableId);
            }
        }

        private void TablePrepared(string tableId, bool success, string id, int place)
        {
            if (!success)
            {
                ClearSeat(place);
                table.RemoveFriendFromTable(place);
                return;
            }

            if (id == Bot)
            {
                ShowSeat(place, id, names[place]);
                return;
            }

            ServerTableInvite.Instance.InviteFriendToTable(tableId, tableKey, id, place);
            table.ShowFriendTryingAttach(names[place], id, place);
        }

        /// <summary>
        /// Any answer but "no" seats the friend.
        /// </summary>
        private void FriendAttached(string answer, string friendId, string friendName, string tableId, int place)
        {
            if (tableId != this.tableId)
            {
                return;
            }

            if (answer == "no")
            {
                ClearSeat(place);
                table.RemoveFriendFromTable(friendName, place);
            }
            else
            {
                ShowSeat(place, friendId, friendName);
            }
        }

        private void FriendLeft(string tableId, string friendId)
        {
            int seat = Array.IndexOf(participants, friendId);
            if (tableId != this.tableId || seat < 0)
            {
                return;
            }

            ClearSeat(seat);
            table.RemoveFriendFromTable(seat);
        }

        private void NewScore(int score, string tableId)
        {
            if (tableId != this.tableId)
            {
                return;
            }

            totalScore = score;
            table.ShowNewScore(score);
        }

        private void ShowSeat(int seat, string id, string name)
        {
            participants[seat] = id;
            names[seat] = name;
            attached[seat] = true;
            table.ShowFriendOrBot(name, id == Bot ? AvatarTypeConfig.AVATAR_BOT : id, seat);
        }

        private void ClearSeat(int seat)
        {
            participants[seat] = null;
            names[seat] = null;
            attached[seat] = false;
        }

        /// <summary>
        /// {"1": {"id": "...", "name": "..."}, ...}: one entry per taken seat, keyed by the seat
        /// number; GetTableData answers with the same shape under "Participants".
        /// </summary>
        private GSRequestData GetParticipantsData()
        {
            GSRequestData data = new GSRequestData();
            for (int i = 0; i < participants.Length; i++)
            {
                if (participants[i] != null)
                {
                    data.AddObject(i.ToString(), new GSRequestData().AddString("id", participants[i]).AddString("name", names[i]));
                }
            }
            return data;
        }
    }
}
