/*
 * Plays the match entry flows against the scripted server: quick-play matchmaking, building a
 * private table as owner, and answering a table invite. Open logs in with a chosen coin balance by
 * rewriting the account reply, closes the achievement notice and opens a page; Push delivers a
 * server message and runs half a second so handlers react. Seat, TableId and Script build and read
 * the table messages, and Game.LastSent and SentSince check what the client sent. Notices answer
 * through Button0, Button1 and Button2, and coin and swag shortfalls are read from their
 * descriptions.
 */
using System.IO;
using System.Text.RegularExpressions;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.MainMenu;
using Tarneeb.Notification;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;
using StandInServer = GameSparks.StandIn.Server;

namespace Tarneeb.Tests
{
    /// <summary>Jobs 6-8: quick play matchmaking, the private table as owner and as invitee.</summary>
    public class PlayTests
    {
        /// <summary>
        /// Friend id used both in invites and in pushed script messages, so both sides refer to the
        /// same friend.
        /// </summary>
        private const string Karim = "5c9a3f1e2b7d4a0012e4b102";

        /// <summary>
        /// Searches the raw dump, carriage returns included, so expectations here stay within one
        /// line.
        /// </summary>
        private static bool Shows(string text) { return Engine.Show().Contains(text); }

        private static void Press(string name)
        {
            Assert.True(Engine.Press(name), "no active button " + name);
            Engine.Step();
        }

        /// <summary>Main menu (the stored player may have fewer coins), the achievement notice closed, the page opened.</summary>
        private static void Open(PageType page, int coins = 2500)
        {
            Game.ToMainMenu(() =>
            {
                string json = File.ReadAllText(Path.Combine(StandInServer.RepliesFolder, "AccountDetailsRequest.json"));
                // Only the first currency1 field is replaced, setting the coin balance; the
                // default 2500 matches the stored player's balance.
                StandInServer.Reply("AccountDetailsRequest", null, new Regex("\"currency1\": \\d+").Replace(json, "\"currency1\": " + coins, 1));
            });
            Engine.Run(1);
            // Button2 closes the achievement notice that login leaves open.
            Press("Button2");
            Game.Tap("MainMenuController.ButtonOpenPage", page.ToString());
            Engine.Run(1);
        }

        private static void Push(string type, string json)
        {
            StandInServer.Push(type, json);
            Engine.Run(0.5f);
        }

        private static string TableId()
        {
            // Reads the table id from the newest CreateTablePreparing message, so a seat must have
            // been filled before it is called.
            return Regex.Match(Game.LastSent("CreateTablePreparing"), "\"TableId\":\"([^\"]+)\"").Groups[1].Value;
        }

        private static void Seat(int place, int row)
        {
            // Opens the add-player list for the seat, then picks the row-th entry; in these tests
            // row 1 seats a bot, row 2 invites the friend and row 3 is an offline friend.
            Game.Tap("CreateTableTable.OpenAddPlayerToTable", place.ToString());
            Game.Tap("AdList.ClickedMe");
            Game.Tap("AddPlayersToTableItem#" + row + ".ClickedMe");
            Engine.Run(0.5f);
        }

        private static string Script(string extCode, string data)
        {
            // data is inserted as raw JSON members, so callers pass fields without the enclosing
            // braces.
            return "{\"extCode\":\"" + extCode + "\",\"data\":{" + data + "}}";
        }

        [Fact]
        public void QuickPlay_TablesSwipeWaitingWindowAndMatchStart()
        {
            Open(PageType.QuickPlay);
            // T2 is the table first in view: reward 450 and entry fee 250.
            Assert.True(Shows("Table(Clone)T2/Reward text=\"450\"") && Shows("Table(Clone)T2/EntryFee text=\"250\"") && Shows("T2/Play"));
            Game.Tap("QuickPlay.ScrollDown");
            Engine.Run(0.5f);
            // T3 shows its swag shortfall and a NeedSwag button in place of Play; swiping up
            // returns to T2.
            Assert.True(Shows("T3/NotEnoughSwag text=\"30 more swag needed\"") && Shows("T3/NeedSwag"));
            Engine.Swipe("up");
            Engine.Run(0.5f);
            Press("Play");
            Engine.Run(0.5f);
            // Play sends matchmaking for T2 with skill 0 and opens the waiting window with a
            // running timer.
            Assert.NotNull(Game.LastSent("MatchmakingRequest {\"matchShortCode\":\"T2\",\"skill\":0}"));
            Assert.True(Shows("FindingPlayers/Timer text=\"00 : 0"));
            Push("MatchUpdatedMessage", "MatchUpdatedMessage.json");
            // After the match update three of the four seat sprites turn white and the last stays
            // gray.
            Assert.Equal(new[] { Color.white, Color.white, Color.white, Color.gray }, System.Array.ConvertAll(Engine.Find<WaitingForPlayers>().GetComponentsInChildren<tk2dSprite>(), s => s.color));
            Push("MatchFoundMessage", "MatchFoundMessage.json");
            Push("ChallengeStartedMessage", "ChallengeStartedMessage.json");
            Assert.True(Game.RunUntil(() => Game.Scene == "ActivePhase"), "the match did not load");
            // The fee is taken only once the match starts: 2500 - 250 = 2250.
            Assert.Equal(2250, PlayerData.Instance.GetSoftCurrency());
        }

        [Fact]
        public void QuickPlay_ClosingTheWaitingWindowCancelsAndIgnoresALateStart()
        {
            Open(PageType.QuickPlay);
            Press("Play");
            Engine.Run(0.5f);
            Press("Close");
            Engine.Run(0.5f);
            // Closing the waiting window sends a cancel for T2; a challenge start pushed
            // afterwards must neither load the match nor charge the fee.
            Assert.NotNull(Game.LastSent("MatchmakingRequest {\"matchShortCode\":\"T2\",\"action\":\"cancel\"}"));
            Push("ChallengeStartedMessage", "ChallengeStartedMessage.json");
            Engine.Run(1);
            Assert.Equal("MainMenu", Game.Scene);
            Assert.Equal(2500, PlayerData.Instance.GetSoftCurrency());
        }

        [Fact]
        public void QuickPlay_TooFewCoinsOffersVideoAndShop()
        {
            Open(PageType.QuickPlay, 50);
            Press("Play");
            // With 50 coins and a 250 fee the notice asks for 200 more, and no matchmaking request
            // leaves.
            Assert.True(Shows("_title text=\"Not enough coins\"") && Shows("_description text=\"You need 200 more coins.\""));
            Assert.Null(Game.LastSent("MatchmakingRequest"));
            Press("Button0");
            // Button0 plays the free-coins video, which raises the balance from 50 to 175, still
            // short of the fee, so Play opens the notice again and Button1 goes to the shop.
            Assert.True(Game.RunUntil(() => PlayerData.Instance.GetSoftCurrency() == 175), "the free-coins video paid nothing");
            Press("Play");
            Press("Button1");
            Assert.True(Engine.Find<Shop>() != null, "the shop did not open");
        }

        [Fact]
        public void QuickPlay_TooLittleSwagOpensCustomize()
        {
            Open(PageType.QuickPlay);
            // Up scrolls to T3, whose NeedSwag button opens the swag notice; its Button1 leads to
            // Customize.
            Press("Up");
            Engine.Run(0.5f);
            Press("NeedSwag");
            Assert.True(Shows("_title text=\"Not enough swag\"") && Shows("_description text=\"You need 30 more swag points.\""));
            Press("Button1");
            Assert.True(Engine.Find<Customize>() != null, "customize did not open");
        }

        [Fact]
        public void PrivateTable_OwnerSeatsScoreMessagesAndCreate()
        {
            Open(PageType.CreateTable);
            Press("Down");
            Seat(1, 1);
            // Seating a bot at place 1 sends CreateTablePreparing for table T1 with total score
            // 21, the player at place 0 and the bot at place 1.
            Assert.Contains("\"TableKey\":\"T1\",\"TotalScore\":21,\"Participants\":{\"0\":{\"id\":\"5c9a3f1e2b7d4a0012e4b101\",\"name\":\"Sami\"},\"1\":{\"id\":\"bot\",\"name\":\"BOT\"}}", Game.LastSent("CreateTablePreparing"));
            Seat(2, 2);
            string id = TableId();
            // Inviting the friend to place 2 sends InviteFriendToTable with the table id already
            // sent in CreateTablePreparing.
            Assert.Contains("\"FriendId\":\"" + Karim + "\",\"TableKey\":\"T1\",\"TableId\":\"" + id + "\",\"Place\":2", Game.LastSent("InviteFriendToTable"));
            Press("31");
            // The 31 button changes the target score, sent with the same table id.
            Assert.Contains("\"Score\":31,\"TableId\":\"" + id + "\"", Game.LastSent("newTotalScore"));
            // The friend's yes for this table and place 2 fills that seat with the friend's name;
            // the leaveTable message that follows frees it again.
            Push("ScriptMessage", Script("attachedToTable", "\"answer\":\"yes\",\"friendId\":\"" + Karim + "\",\"friendName\":\"Karim\",\"tableId\":\"" + id + "\",\"place\":2"));
            Assert.True(Shows("Name1 text=\"BOT\"") && Shows("Name2 text=\"Karim\""));
            Push("ScriptMessage", Script("leaveTable", "\"friendId\":\"" + Karim + "\",\"tableId\":\"" + id + "\""));
            Assert.False(Shows("Name2 text=\"Karim\""));
            // Bots at places 2 and 3 fill every seat, so the CreateTable event is allowed.
            Seat(2, 1);
            Seat(3, 1);
            Game.Tap("CreateTableTable.ButtonCreateTable");
            Engine.Run(0.5f);
            Assert.NotNull(Game.LastSent("\"eventKey\":\"CreateTable\",\"TableId\":\"" + id + "\""));
            Push("ChallengeStartedMessage", "ChallengeStartedMessage.json");
            Assert.True(Game.RunUntil(() => Game.Scene == "ActivePhase"), "the match did not load");
        }

        [Fact]
        public void PrivateTable_CreateRefusedForCoinsOrOpenSeatsAndOfflineFriendNotSeated()
        {
            Open(PageType.CreateTable, 50);
            Press("Down");
            Game.Tap("CreateTableTable.ButtonCreateTable");
            // With 50 coins the first table asks for 50 more, a fee of 100; the second table asks
            // for 200 more, a fee of 250.
            Assert.True(Shows("_title text=\"Not enough coins\"") && Shows("_description text=\"You need 50 more coins.\""));
            Press("Button2");
            Game.Tap("CreateTableTable#2.ButtonCreateTable");
            Assert.True(Shows("_description text=\"You need 200 more coins.\""));
            Press("Button2");

            // Logs in again with the default 2500 coins for the seat checks.
            Open(PageType.CreateTable);
            Press("Down");
            Seat(1, 3);
            // Picking an offline friend shows a notice and sends no CreateTablePreparing, so no
            // table is prepared.
            Assert.True(Shows("_description text=\"Your friend is offline.\""));
            Assert.Null(Game.LastSent("CreateTablePreparing"));
            Press("Button2");
            Seat(1, 1);
            Game.Tap("CreateTableTable.ButtonCreateTable");
            // With only place 1 filled, create is refused and no CreateTable event is sent.
            Assert.True(Shows("_description text=\"Wait for your friends to join.\""));
            Assert.Null(Game.LastSent("\"eventKey\":\"CreateTable\""));
        }

        [Fact]
        public void PrivateTable_FriendDecliningOrAnotherTablesMessageFreesOrKeepsSeats()
        {
            Open(PageType.CreateTable);
            Press("Down");
            Seat(1, 2);
            string id = TableId();
            // An answer for another table id is ignored: place 1 keeps its pending "..." label.
            Push("ScriptMessage", Script("attachedToTable", "\"answer\":\"yes\",\"friendId\":\"" + Karim + "\",\"friendName\":\"Karim\",\"tableId\":\"other\",\"place\":1"));
            Assert.True(Shows("Name1 text=\"...\""));
            // A no for this table frees place 1, leaving neither the pending label nor the
            // friend's name.
            Push("ScriptMessage", Script("attachedToTable", "\"answer\":\"no\",\"friendId\":\"" + Karim + "\",\"friendName\":\"Karim\",\"tableId\":\"" + id + "\",\"place\":1"));
            Assert.False(Shows("Name1 text=\"...\""));
            Assert.False(Shows("Name1 text=\"Karim\""));
        }

        [Fact]
        public void PrivateTable_EachUnansweredInviteTimesOut()
        {
            Open(PageType.MainMenu);
            // Replies that two friends are online, so the second invite can go to the other one.
            StandInServer.Reply("LogEventRequest", "FriendsOnlineStatus", "{\"scriptData\":{\"OnlineStatus\":{\"" + Karim + "\":true,\"5c9a3f1e2b7d4a0012e4b103\":true}}}");
            Game.Tap("MainMenuController.ButtonOpenPage", "CreateTable");
            Engine.Run(1);
            Press("Down");
            Seat(1, 2);
            // Waiting 7 seconds lets the first invite expire before a second goes out to place 2,
            // this time to the other friend.
            Engine.Run(7);
            Seat(2, 2);
            Assert.Contains("\"FriendId\":\"5c9a3f1e2b7d4a0012e4b103\"", Game.LastSent("InviteFriendToTable"));
            Engine.Run(7);
            // Each expired invite sends its own declineFriendRequest, two in all.
            Assert.Equal(2, StandInServer.Sent.FindAll(s => s.Contains("declineFriendRequest")).Count);
        }

        [Fact]
        public void Invite_AcceptJoinsTableAndLeavingSendsLeaveTable()
        {
            Open(PageType.MainMenu);
            Push("ScriptMessage", "ScriptMessage.inviteToTable.json");
            // The pushed invite opens a window with the inviter's name; Accept fetches the table
            // data and answers yes for place 2.
            Assert.True(Shows("inviterName text=\"Karim\""));
            Press("Accept");
            Engine.Run(1);
            Assert.NotNull(Game.LastSent("\"eventKey\":\"GetTableData\",\"TableId\":\"9f1c2e7a-4b3d-4c8e-a5f0-2d6b8e1c3a47\""));
            Assert.Contains("\"Place\":2,\"TableId\":\"9f1c2e7a-4b3d-4c8e-a5f0-2d6b8e1c3a47\",\"Answer\":\"yes\"", Game.LastSent("AttachToTable"));
            Assert.True(Shows("Name0 text=\"Karim\"") && Shows("Name1 text=\"BOT\"") && Shows("Name2 text=\"Sami\""));
            var joined = System.Array.Find(Engine.Find<CreateTable>().GetComponentsInChildren<CreateTableTable>(), t => t.GetTableId() == GameTables.T2);
            // Every collider on the joined T2 table is disabled, so the invitee cannot change its
            // seats or settings.
            Assert.All(joined.GetComponentsInChildren<BoxCollider>(), c => Assert.False(c.enabled));
            Game.Tap("MainMenuController.ButtonOpenPage", "MainMenu");
            // Leaving the page first asks for confirmation and sends nothing; Button1 confirms,
            // sends LeaveTable for the player and table and reopens the main menu.
            Assert.Null(Game.LastSent("LeaveTable"));
            Press("Button1");
            Engine.Run(0.5f);
            Assert.NotNull(Game.LastSent("\"eventKey\":\"LeaveTable\",\"FriendId\":\"5c9a3f1e2b7d4a0012e4b101\",\"TableId\":\"9f1c2e7a-4b3d-4c8e-a5f0-2d6b8e1c3a47\""));
            Assert.True(Engine.Find<Tarneeb.MainMenu.MainMenu>() != null, "the main menu did not reopen");
        }

        [Fact]
        public void Invite_DeclinedOrUnaffordableAnswersNo()
        {
            // Logs in with 50 coins so accepting cannot pay the 250 fee.
            Open(PageType.MainMenu, 50);
            Push("ScriptMessage", "ScriptMessage.inviteToTable.json");
            Press("Decline");
            Assert.Contains("\"Answer\":\"no\"", Game.LastSent("AttachToTable"));
            // The count marks where the second invite's messages start for SentSince.
            int mark = StandInServer.Sent.Count;
            Push("ScriptMessage", "ScriptMessage.inviteToTable.json");
            Press("Accept");
            Assert.True(Shows("_description text=\"You need 200 more coins.\""));
            string[] sent = Game.SentSince(mark);
            // An unaffordable accept answers no and never asks for the table data.
            Assert.Contains(sent, s => s.Contains("AttachToTable") && s.Contains("\"Answer\":\"no\""));
            Assert.DoesNotContain(sent, s => s.Contains("GetTableData"));
        }

        [Fact]
        public void Invite_AfterTheMenuReloadsIsShownOnce()
        {
            Open(PageType.MainMenu);
            // Reloading the main menu scene reopens the achievement notice, which Button2 closes.
            SceneManager.LoadScene("MainMenu");
            Engine.Run(2);
            Press("Button2");
            Push("ScriptMessage", "ScriptMessage.inviteToTable.json");
            Press("Decline");
            // One Decline must leave no NotificationInvite behind, which holds only if the invite
            // was shown once after the reload.
            Assert.Null(Engine.Find<NotificationInvite>());
        }
    }
}
