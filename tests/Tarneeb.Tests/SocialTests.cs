/*
 * Checks achievements, leaderboards, friends, friend profiles, gifts, the inbox and Facebook
 * sharing by steering the main menu and comparing Engine.Show text with the requests StandInServer
 * records. Open reaches the menu with an optional setup, answers the opening notice with Button2
 * and opens one window; Player edits the stored AccountDetailsRequest reply so the login sees a
 * different number. Failure cases prime StandInServer.Reply with the Error body for a request or
 * event, and StandInServer.Push plays server messages arriving mid-session. Marks taken from
 * StandInServer.Sent.Count before an action let SentSince check only what that action sent.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Facebook.Unity;
using Tarneeb.Data;
using Tarneeb.Server;
using UnityEngine.StandIn;
using Xunit;
using StandInServer = GameSparks.StandIn.Server;

namespace Tarneeb.Tests
{
    /// <summary>Jobs 27-33: achievements, leaderboards, friends, friend profile, gifts, inbox, Facebook.</summary>
    public class SocialTests
    {
        /// <summary>
        /// One error body reused for every refused call; the tests only rely on it being an error,
        /// not on its code.
        /// </summary>
        private const string Error = "{\"error\":{\"code\":\"FAILED\"}}";

        /// <summary>
        /// Substring match over the whole scene dump; Regex.Matches is used where a count matters.
        /// </summary>
        private static bool Shows(string text) { return Engine.Show().Contains(text); }

        private static void Press(string name)
        {
            // Fails with the button name when it is missing or inactive, and Engine.Press
            // returning false is what the gift tests use to prove a button is hidden.
            Assert.True(Engine.Press(name), "no active button " + name);
            Engine.Step();
        }

        /// <summary>Main menu with the achievement notice answered (Exit), then the window opened.</summary>
        private static void Open(string window, Action setup = null)
        {
            // The setup runs while the menu is reached, so replies it primes answer the login and
            // first window loads.
            Game.ToMainMenu(setup);
            Engine.Run(1);
            // Unchecked, unlike Press, so Open still works when the notice it answers does not
            // appear.
            Engine.Press("Button2");
            Game.Tap("MainMenuController.ButtonOpenWindow", window);
            Engine.Run(1);
        }

        /// <summary>The stored player with one script-data number changed.</summary>
        private static void Player(string key, int value)
        {
            // Reads the stored reply file each time, so edits never stack across tests.
            string json = File.ReadAllText(Path.Combine(StandInServer.RepliesFolder, "AccountDetailsRequest.json"));
            // The pattern needs exactly one space after the colon, and the final 1 replaces only
            // the first match; Player("Games", 60) turns that first "Games": n into "Games": 60
            // and leaves later same-named keys alone.
            StandInServer.Reply("AccountDetailsRequest", null, new Regex("\"" + key + "\": \\d+").Replace(json, "\"" + key + "\": " + value, 1));
        }

        [Fact]
        public void Achievements_BadgeNoticeAndClaimCreditsGems()
        {
            // 60 games make EC_2 claimable besides WW_1 (the claim stays in PlayerData, so WW_1 is left for the others).
            Game.ToMainMenu(() => Player("Games", 60));
            Engine.Run(1);
            // Two claimable achievements give the counter 2, and the notice names the first.
            Assert.True(Shows("AchievementsNotifierCounter text=\"2\"") && Shows("_description text=\"Card Player\""));
            // Button1 on the notice leads to that achievement.
            Press("Button1");
            Assert.True(Shows("title text=\"Card Player\"") && Shows("countDescription text=\"50 / 50\""));
            Press("Claim");
            // Polled, as the gems arrive only after the server answers the claim.
            Assert.True(Game.RunUntil(() => PlayerData.Instance.GetHardCurrency() == 50), "the reward was not credited");
            // The event key is spelled ClaimRewar, so the asserts match that spelling.
            Assert.NotNull(Game.LastSent("\"eventKey\":\"ClaimRewar\",\"Key\":\"EC_2\""));
            // After the claim the same row moves on to the next step, 200 games.
            Assert.True(Shows("description text=\"Play 200 games.\""));
        }

        [Fact]
        public void Achievements_RefusedClaimCreditsNothing()
        {
            // Win 100 makes an achievement claimable while its claim is refused.
            Open("Achievements", () => { Player("Win", 100); StandInServer.Reply("LogEventRequest", "ClaimRewar", Error); });
            Press("Claim");
            Engine.Run(1);
            Assert.NotNull(Game.LastSent("ClaimRewar"));
            // The refused claim leaves the gems at 40 and the Claim button in place for another
            // try.
            Assert.Equal(40, PlayerData.Instance.GetHardCurrency());
            Assert.True(Shows("Achievement(Clone)/Claim"));
        }

        [Fact]
        public void Achievements_ASecondLoadReplacesTheSteps()
        {
            Game.ToMainMenu();
            string json = File.ReadAllText(Path.Combine(StandInServer.RepliesFolder, "ListAchievementsRequest.json"));
            // The REC_2 steps change from 50 to 40 in the reply to the second load only.
            StandInServer.Reply("ListAchievementsRequest", null, json.Replace("\"REC_2\": [50, 10]", "\"REC_2\": [40, 10]"));
            // A second load after login; 25 / 40 below proves its steps replace the first load's
            // rather than being kept.
            ServerData.Instance.GetAchievements();
            Engine.Run(1);
            Engine.Press("Button2");
            Game.Tap("MainMenuController.ButtonOpenWindow", "Achievements");
            Engine.Run(1);
            Assert.True(Shows("countDescription text=\"25 / 40\""));
        }

        [Fact]
        public void Leaderboards_OwnRankRowsAndEmptyCountryWeekly()
        {
            Open("Leaderboard");
            // The player's own row takes rank and trophies from its own entry, 57 and 340.
            Assert.True(Shows("MyRow/plase text=\"57\"") && Shows("MyRow/trophies text=\"340\""));
            Assert.True(Shows("Row(Clone)/nickname text=\"Karim\"") && Shows("Row(Clone)/country sprite=EG"));
            Press("Weekly");
            Press("Country");
            Engine.Run(1);
            // The country board's short code is built from the period and the player's country SA.
            Assert.NotNull(Game.LastSent("\"leaderboardShortCode\":\"localWeekly.country.SA\""));
            // On this board the own row shows rank 0.
            Assert.True(Shows("MyRow/plase text=\"0\"") && Shows("Row(Clone)/trophies text=\"90\""));
            Press("Friends");
            Engine.Run(1);
            // The friends board asks for the global weekly board with social set to true.
            Assert.NotNull(Game.LastSent("\"social\":true,\"leaderboardShortCode\":\"globalWeekly\""));
            Assert.True(Shows("MyRow/plase text=\"3\""));
            // Friends total, then weekly and total again: the second look at total is cached.
            Press("Total");
            Engine.Run(1);
            Press("Weekly");
            Engine.Run(1);
            Press("Total");
            // Asserted without running frames, so the rows must come from the cache of the first
            // total load.
            Assert.True(Shows("Row(Clone)/trophies text=\"1250\""));
        }

        [Fact]
        public void Leaderboards_LateReplyKeepsItsBoardWithoutOwnPointsOrRank()
        {
            // The own points never come; on the second open the global board has an entry without a rank.
            Open("Leaderboard", () => StandInServer.Reply("LeaderboardsEntriesRequest", null, Error));
            // Closed with the own-points request refused, so those points never arrive.
            Game.Tap("MainMenuController.CloseWindow");
            // Primed for the reopen: a global total board with one entry carrying no rank.
            StandInServer.Reply("LeaderboardDataRequest", null, "{\"leaderboardShortCode\":\"globalTotal\",\"data\":"
                + "[{\"userId\":\"5c9a3f1e2b7d4a0012e4b108\",\"userName\":\"Nour\",\"country\":\"EG\",\"SUM-score\":700}]}");
            // The friends tab is picked before the global board's reply arrives.
            Assert.True(Engine.Tap("MainMenuController.ButtonOpenWindow", new[] { "Leaderboard" }));
            // Null after the open has sent its request, so later board requests get the default
            // reply.
            StandInServer.Reply("LeaderboardDataRequest", null, null);
            Press("Friends");
            Engine.Run(1);
            Assert.True(Shows("Row(Clone)/nickname text=\"Sami\""));
            Press("Weekly");
            Engine.Run(1);
            Press("Total");
            // The entry of the late global reply must not leak into the friends total board.
            Assert.False(Shows("nickname text=\"Nour\""));
            int mark = StandInServer.Sent.Count;
            Press("Global");
            // Going back to global sends no new request; the late reply is kept for its own board.
            Assert.DoesNotContain(Game.SentSince(mark), s => s.StartsWith("LeaderboardDataRequest"));
            // The entry without a rank is shown with 100 in its place column.
            Assert.True(Shows("Row(Clone)/plase text=\"100\"") && Shows("Row(Clone)/nickname text=\"Nour\""));
        }

        [Fact]
        public void Leaderboards_FriendsBoardWithoutFriendsIsEmpty()
        {
            // An empty friends list in the reply leaves the friends board with nobody to ask
            // about.
            Open("Leaderboard", () => StandInServer.Reply("LogEventRequest", "FriendMainDetalis.Friend", "{\"scriptData\":{\"palyersData\":{\"friends\":[]}}}"));
            int mark = StandInServer.Sent.Count;
            Press("Friends");
            Engine.Run(1);
            // No request at all is sent for an empty friends board, and no rows are drawn.
            Assert.Empty(Game.SentSince(mark));
            Assert.False(Shows("Row(Clone)"));
        }

        [Fact]
        public void Friends_ListFilterAcceptAndPushedAnswer()
        {
            Open("Friend");
            Assert.True(Shows("friendsName text=\"Karim\"") && Shows("friendsName text=\"Layla\""));
            // The filter is a substring match on names; two letters already hide a friend whose
            // name lacks them.
            Game.Tap("EnterTextFix.SetText", "la");
            Assert.False(Shows("friendsName text=\"Karim\""));
            Game.Tap("EnterTextFix.SetText", "zz");
            // A filter matching nobody shows the No friends found message rather than an empty
            // list.
            Assert.True(Shows("Message text=\"No friends found\""));
            Press("RequestsTab");
            Engine.Run(1);
            Assert.True(Shows("friendsName text=\"Omar\""));
            Press("Accept");
            // Accepting sends the request's own id, not the sender's.
            Assert.NotNull(Game.LastSent("\"eventKey\":\"acceptFriendRequest\",\"friendRequestId\":\"5ca0b7e4c1f2a30011d0f001\""));
            int mark = StandInServer.Sent.Count;
            // The pushed friend-request message makes the game reload friends, seen as a request
            // with Key Friend.
            StandInServer.Push("ChallengeDrawnMessage", "ChallengeDrawnMessage.friendRequest.json");
            Engine.Run(1);
            Assert.Contains(Game.SentSince(mark), s => s.Contains("\"Key\":\"Friend\""));
            // The accepted request leaves the requests list after the reload.
            Assert.False(Shows("friendsName text=\"Omar\""));
        }

        [Fact]
        public void Friends_TwoOfOneNameAreListedAndFiltered()
        {
            // Two friends share one name under different ids.
            Open("Friend", () => StandInServer.Reply("LogEventRequest", "FriendMainDetalis.Friend", "{\"scriptData\":{\"palyersData\":{\"friends\":["
                + "{\"id\":\"5c9a3f1e2b7d4a0012e4b102\",\"name\":\"Karim\",\"sex\":1},{\"id\":\"5c9a3f1e2b7d4a0012e4b109\",\"name\":\"Karim\",\"sex\":1},"
                + "{\"id\":\"5c9a3f1e2b7d4a0012e4b103\",\"name\":\"Layla\",\"sex\":0}]}}}"));
            Assert.True(Shows("friendsName text=\"Layla\""));
            Game.Tap("EnterTextFix.SetText", "ka");
            // Both rows survive filtering: friends are kept by id, not merged by name.
            Assert.Equal(2, Regex.Matches(Engine.Show(), "friendsName text=\"Karim\"").Count);
            Assert.False(Shows("friendsName text=\"Layla\""));
        }

        [Fact]
        public void Friends_FindSendDeclineAndPushedRemoval()
        {
            // FindPlayer is refused first to show the not-found message.
            Open("Friend", () => StandInServer.Reply("LogEventRequest", "FindPlayer", Error));
            Press("RequestsTab");
            Engine.Run(1);
            Game.Tap("EnterTextFix.SetText", "Nobody");
            Press("Find");
            Engine.Run(1);
            Assert.True(Shows("messageUndefined"));
            // The not-found message hides itself after about three more frames.
            Engine.Run(3);
            Assert.False(Shows("messageUndefined"));
            // Null restores the default answer, so the second search finds a player.
            StandInServer.Reply("LogEventRequest", "FindPlayer", null);
            Press("Find");
            Engine.Run(1);
            Press("Accept");
            // Accepting a found player sends a friend request with that player's id.
            Assert.NotNull(Game.LastSent("\"eventKey\":\"SendFriendRequest\",\"friendId\":\"5c9a3f1e2b7d4a0012e4b105\""));
            // An empty search text with Find again shows the pending request, which Decline then
            // removes.
            Game.Tap("EnterTextFix.SetText", "");
            Press("Find");
            Press("Decline");
            Engine.Run(1);
            Assert.NotNull(Game.LastSent("declineFriendRequest"));
            Assert.Empty(PlayerData.Instance.GetAllFriendRequest());
            StandInServer.Push("ScriptMessage", "ScriptMessage.removeFriend.json");
            // Checked without a Step, so the pushed removal is expected to be applied as it
            // arrives.
            Assert.False(PlayerData.Instance.CheckFriend("5c9a3f1e2b7d4a0012e4b103"));
        }

        [Fact]
        public void Friends_BadgeCountsEachRequestOnceForTwoQuickEvents()
        {
            Game.ToMainMenu();
            StandInServer.Push("ChallengeStartedMessage", "ChallengeStartedMessage.friendRequest.json");
            // Only one Step between the two identical pushes, so both land while the first is
            // still being handled.
            Engine.Step();
            StandInServer.Push("ChallengeStartedMessage", "ChallengeStartedMessage.friendRequest.json");
            Engine.Run(2);
            // The counter counts requests, not events: the same request pushed twice shows 1.
            Assert.True(Shows("FriendsNotifierCounter text=\"1\""));
        }

        [Fact]
        public void FriendProfile_WinPercentAndRemoveFriend()
        {
            Open("Friend");
            Press("Profile");
            Engine.Run(1);
            // The friend's name is upper-cased and the win rate reads 59%.
            Assert.True(Shows("FriendProfile/friendsName text=\"KARIM\"") && Shows("FriendProfile/win text=\"59%\""));
            Assert.True(Shows("FriendProfile/playTime text=") && Shows("FriendProfile/flag sprite=EG"));
            Press("RemoveFriend");
            Engine.Run(1);
            Assert.NotNull(Game.LastSent("\"eventKey\":\"removeFriendRequest\",\"friendId\":\"5c9a3f1e2b7d4a0012e4b102\""));
            Assert.False(PlayerData.Instance.CheckFriend("5c9a3f1e2b7d4a0012e4b102"));
            // After removal the profile shows the no-friend state rather than closing.
            Assert.True(Shows("FriendProfile/noFriend"));
        }

        [Fact]
        public void Gifts_PushedBadgeAcceptWithoutVideoCreditsCoins()
        {
            Game.ToMainMenu();
            Engine.Run(1);
            Engine.Press("Button2");
            StandInServer.Push("ScriptMessage", "ScriptMessage.giftReceived.json");
            // The pushed gift updates the badge without a frame being run.
            Assert.True(Shows("giftNotifierCounter text=\"1\""));
            Game.Tap("MainMenuController.ButtonOpenWindow", "Mail");
            Engine.Run(1);
            // The "\n" limits the match to the notifier node itself, which hides once the mail
            // window opens.
            Assert.False(Shows("GiftRecievedNotifier/giftNotifier\n"));
            Assert.True(Shows("senderName text=\"Karim\"") && Shows("senderName text=\"Layla\""));
            Press("Accept");
            // Button2 on the accept dialog takes the gift without a video, sent below as
            // watchedVideo 0.
            Press("Button2");
            // 2500 + 50 = 2550, the 50 coins the notice below names.
            Assert.True(Game.RunUntil(() => PlayerData.Instance.GetSoftCurrency() == 2550), "the gift was not credited");
            Assert.NotNull(Game.LastSent("\"eventKey\":\"consumeGift\",\"giftId\":\"5ca0b7e4c1f2a30011d0a001\",\"watchedVideo\":0"));
            // Accepting also sends a gift back to the sender.
            Assert.NotNull(Game.LastSent("\"eventKey\":\"sendGift\",\"recipientId\":\"5c9a3f1e2b7d4a0012e4b102\""));
            Assert.True(Shows("_description text=\"You got 50 coins!\""));
        }

        [Fact]
        public void Gifts_VideoAcceptAndRefusedSend()
        {
            // sendGift is refused so the return gift fails after the accept.
            Open("Mail", () => StandInServer.Reply("LogEventRequest", "sendGift", Error));
            Press("Accept");
            // Button5 is the video choice, which sends watchedVideo 1.
            Press("Button5");
            Assert.True(Game.RunUntil(() => Game.LastSent("\"watchedVideo\":1") != null), "the video answer was not sent");
            // A refused send shows the Oops notice instead of failing quietly.
            Assert.True(Game.RunUntil(() => Shows("_title text=\"Oops!\"")), "the refused send shows no notice");
        }

        [Fact]
        public void Gifts_FilterAndSendAllOnlyThisPressesSenders()
        {
            Open("Mail");
            Game.Tap("EnterTextFix.SetText", "Karim");
            // Send-all acts only on the rows the filter leaves visible.
            Press("AcceptAndSendAllGiftsButton");
            Engine.Run(1);
            Assert.NotNull(Game.LastSent("\"eventKey\":\"sendGift\",\"recipientId\":\"5c9a3f1e2b7d4a0012e4b102\""));
            // A longer text hides Layla; one letter less shows her again.
            Game.Tap("EnterTextFix.SetText", "Laylax");
            Game.Tap("EnterTextFix.SetText", "Layla");
            // Marked after the first send-all, so the checks below cover only the second.
            int mark = StandInServer.Sent.Count;
            Press("AcceptAndSendAllGiftsButton");
            Assert.Contains(Game.SentSince(mark), s => s.Contains("\"recipientId\":\"5c9a3f1e2b7d4a0012e4b103\""));
            // The friend hidden by the current filter gets nothing, though the first send-all
            // reached them.
            Assert.DoesNotContain(Game.SentSince(mark), s => s.Contains("\"recipientId\":\"5c9a3f1e2b7d4a0012e4b102\""));
        }

        [Fact]
        public void Gifts_SendAllButtonsComeBackWhenGiftsReplenish()
        {
            // With no gifts available, SendAll and the mail window's send-all button are both
            // hidden.
            Open("Friend", () => StandInServer.Reply("LogEventRequest", "availableGifts", "{\"scriptData\":{\"availableGifts\":0}}"));
            Assert.False(Engine.Press("SendAll"));
            Game.Tap("MainMenuController.CloseWindow");
            Game.Tap("MainMenuController.ButtonOpenWindow", "Mail");
            Engine.Run(1);
            Assert.False(Engine.Press("AcceptAndSendAllGiftsButton"));
            Game.Tap("MainMenuController.CloseWindow");
            // Null restores the default availableGifts answer for the next open.
            StandInServer.Reply("LogEventRequest", "availableGifts", null);
            Game.Tap("MainMenuController.ButtonOpenWindow", "Friend");
            Engine.Run(1);
            // Reopening reads the count again, so both buttons work once gifts are back.
            Press("SendAll");
            Assert.NotNull(Game.LastSent("sendGift"));
            Game.Tap("MainMenuController.CloseWindow");
            Game.Tap("MainMenuController.ButtonOpenWindow", "Mail");
            Engine.Run(1);
            Press("AcceptAndSendAllGiftsButton");
            Assert.NotNull(Game.LastSent("consumeGift"));
        }

        [Fact]
        public void Inbox_PushedBadgeAndAcceptCredits20GemsEach()
        {
            // The server answers the accept with a count of 2, the number of invites it credits.
            Open("Mail", () => StandInServer.Reply("LogEventRequest", "setFacebookInviteAccepted", "{\"scriptData\":{\"count\":2}}"));
            StandInServer.Push("ScriptMessage", "ScriptMessage.mailReceived.json");
            StandInServer.Push("ScriptMessage", "ScriptMessage.mailReceived.json");
            // Each pushed mail adds one to the inbox badge.
            Assert.True(Shows("InMail/mailNotifier/mailNotifierCounter text=\"2\""));
            Press("InboxTab");
            // Opening the inbox tab hides its badge at once, before any frame runs.
            Assert.False(Shows("InMail/mailNotifier"));
            Engine.Run(1);
            Assert.True(Shows("Inbox/Content/Gift(Clone)/senderName text=\"Hana\""));
            // The tab left and opened again: the list is rebuilt once after accepting.
            Press("GiftsTab");
            Press("InboxTab");
            Engine.Run(1);
            Press("AcceptAllInbox");
            Engine.Run(1);
            // Accept-all sends the senders' ids in one receiverIds list.
            Assert.NotNull(Game.LastSent("\"eventKey\":\"setFacebookInviteAccepted\",\"receiverIds\":[\"5c9a3f1e2b7d4a0012e4b106\"]"));
            // 40 gems plus 2 × 20 for the two accepted invites gives 80.
            Assert.Equal(80, PlayerData.Instance.GetHardCurrency());
            // Leaving and reopening the tab must not double the rows after accepting: one row per
            // sender.
            Assert.Single(Regex.Matches(Engine.Show(), "senderName text=\"Hana\""));
        }

        [Fact]
        public void Facebook_ShareRankAndInvite()
        {
            // As on a new run of the app, the SDK is not initialised yet.
            typeof(FB).GetProperty("IsInitialized").SetValue(null, false);
            var output = new StringWriter();
            var console = Console.Out;
            // All Facebook calls are seen only through this captured console output.
            Console.SetOut(output);
            try
            {
                // Opened a second time: one press shares once.
                Open("Leaderboard");
                Game.Tap("MainMenuController.CloseWindow");
                // The second open must not register the share button twice; the single ShareLink
                // below proves one press shares once.
                Game.Tap("MainMenuController.ButtonOpenWindow", "Leaderboard");
                Press("Sharing");
                Game.Tap("MainMenuController.CloseWindow");
                Game.Tap("MainMenuController.ButtonOpenWindow", "Friend");
                Engine.Run(1);
                Press("InviteTab");
                Engine.Run(1);
                Press("Share");
            }
            finally { Console.SetOut(console); }
            string log = output.ToString();
            // Init must come before the first ShareLink, so sharing starts the SDK when it is not
            // yet running.
            Assert.True(log.IndexOf("FB> Init") >= 0 && log.IndexOf("FB> Init") < log.IndexOf("FB> ShareLink"), log);
            // The first and last positions agree only when ShareLink appears exactly once.
            Assert.Equal(log.IndexOf("FB> ShareLink"), log.LastIndexOf("FB> ShareLink"));
            // The shared text carries the rank 57 that the leaderboard's own row showed.
            Assert.Contains("FB> ShareLink https://play.google.com/store/apps/details?id=com.draveto.tarneeb | Tarneeb Boss | My current rank in leaderboards : 57", log);
            Assert.Contains("FB> AppRequest Come and play Tarneeb with me!", log);
            // The invite's share result is logged as not shared.
            Assert.Contains("Facebook share: not shared", log);
        }
    }
}
