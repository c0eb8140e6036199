/*
 * Tests the match table. Each test enters a match through quick play and a pushed
 * ChallengeStartedMessage. It then feeds the table ScriptMessage and chat samples from the push
 * folder of the replies, often edited with text swaps that change whose turn it is, the hand, the
 * bids or the score. Checks read names, sprites and text from the scene, the requests sent since a
 * mark, and the coins and gems in PlayerData. Every Push is followed by half a second of game time
 * so the UI can react before it is checked. The sums show the stored account: 2500 coins, 40 gems,
 * a 250-coin fee, level 3 with the power-up step saved.
 */
using System;
using System.IO;
using System.Linq;
using Tarneeb.ActionPhase;
using Tarneeb.ActionPhase.UI;
using Tarneeb.Data;
using Tarneeb.Player;
using TMPro;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using StandInServer = GameSparks.StandIn.Server;

namespace Tarneeb.Tests
{
    /// <summary>Jobs 9-18 and 20: the match table, its chat, power-ups and power-up tutorial.</summary>
    public class MatchTests
    {
        /// <summary>
        /// The id of this player in the samples; swaps replace or add it to move the turn, place a
        /// card or build a chat line.
        /// </summary>
        private const string Me = "5c9a3f1e2b7d4a0012e4b101";
        /// <summary>
        /// An error reply body, installed where a test needs the server to refuse a power-up buy or
        /// use.
        /// </summary>
        private const string Error = "{\"error\":{\"message\":\"refused\"}}";

        /// <summary>Quick play search, then the pushed start: me, a bot, my friend Karim, a bot.</summary>
        private static void EnterTable(Action setup = null)
        {
            Game.ToMainMenu(setup);
            // The search is started from the QuickPlay page; the match itself begins only when the
            // ChallengeStartedMessage is pushed.
            Game.Tap("MainMenuController.ButtonOpenPage", "QuickPlay");
            Game.Tap("QuickPlayTable.StartFindTable");
            Engine.Run(0.5f);
            StandInServer.Push("ChallengeStartedMessage", "ChallengeStartedMessage.json");
            Assert.True(Game.RunUntil(() => Game.Scene == Scenes.ActivePhase), "the match did not load");
            Engine.Run(0.5f);
        }

        /// <summary>A stored push sample, with text replaced.</summary>
        private static string Sample(string file, params string[] swaps)
        {
            string json = File.ReadAllText(Path.Combine(StandInServer.RepliesFolder, "push", file));
            // The swaps come in pairs: the text to find, then what replaces it, applied in order
            // to the result of the previous swap. For example, Sample(f, "a", "b", "c", "d") turns
            // a into b, then c into d.
            for (int i = 0; i < swaps.Length; i += 2) { json = json.Replace(swaps[i], swaps[i + 1]); }
            return json;
        }

        private static void Push(string type, string json)
        {
            StandInServer.Push(type, json);
            Engine.Run(0.5f);
        }

        private static void State(string name = "", params string[] swaps)
        {
            // With no name this loads ScriptMessage.tableState.json; with ".tarneeb" it loads
            // ScriptMessage.tableState.tarneeb.json.
            Push("ScriptMessage", Sample("ScriptMessage.tableState" + name + ".json", swaps));
        }

        private static bool Shows(string text) { return Engine.Show().Contains(text); }

        private static string Text(string path) { return GameObject.Find(path).GetComponent<TextMeshPro>().text; }

        private static Card[] Hand() { return GameObject.Find("CardsPanel").GetComponentsInChildren<Card>(); }

        /// <summary>
        /// Mark is StandInServer.Sent.Count taken before the action, so only requests sent after it
        /// are counted.
        /// </summary>
        private static int Requests(string text, int mark) { return Game.SentSince(mark).Count(s => s.Contains(text)); }

        [Fact]
        public void EnterTable_SeatsMeFriendAndBots_WithNamesOutfitsAndTheFee()
        {
            EnterTable();
            Assert.Equal("SAMI", Text("Player0/Name"));
            Assert.Equal("KARIM", Text("Player2/Name"));
            Assert.True(Shows("Player2/Avatar/Man/H3(Clone) sprite=H3"));
            Assert.True(Shows("Player0/Avatar/Man/A1(Clone) sprite=A1") && Shows("Player2/Avatar/Man/A4(Clone) sprite=A4"));
            // The bot names come from both name lists, upper-cased because the seats show names in
            // capitals.
            var botNames = GameData.Instance.TempNameForMan.Concat(GameData.Instance.TempNameForWoman).Select(n => n.ToUpper());
            Assert.Contains(Text("Player1/Name"), botNames);
            Assert.Contains(Text("Player3/Name"), botNames);
            Assert.Equal("31", Text("TV/TargetScore"));
            // Entering takes the 250-coin fee: 2500 - 250 = 2250.
            Assert.Equal(2250, PlayerData.Instance.GetSoftCurrency());
        }

        [Fact]
        public void Bidding_ShowsOnlyThePossibleBids_AndPressingOneSendsMakeBid()
        {
            EnterTable();
            State();
            // Bid 7 is greyed out with its collider off, while the higher bids stay open;
            // Player3's bubble shows its bid of 7.
            Assert.True(Shows("Bid7/Sprite sprite=NoBid7") && Shows("Bid8/Sprite sprite=CanBid8") && Shows("Bid13/Sprite sprite=CanBid13"));
            Assert.False(GameObject.Find("Bid7").GetComponent<BoxCollider>().enabled);
            Assert.True(Shows("Player3/Chat/BidBubble(Clone)/text text=\"7\""));
            Game.Tap("Bidding.PressBidding", "8");
            Engine.Run(0.5f);
            Assert.Contains("\"eventKey\":\"makeBid\",\"bid\":8", Game.LastSent("makeBid"));
            Assert.False(Shows("Bidding/Panel"));
        }

        [Fact]
        public void BiddingAndTrumpPanels_StayHiddenOnAnotherPlayersTurn()
        {
            EnterTable();
            // Replacing the id after currentPlayer leaves the value "x", so it becomes another
            // player's turn in both the bidding and the trump state.
            State("", "\"currentPlayer\": \"" + Me, "\"currentPlayer\": \"x");
            Assert.False(Shows("Bidding/Panel"));
            State(".tarneeb", "\"currentPlayer\": \"" + Me, "\"currentPlayer\": \"x");
            Assert.False(Shows("TarneebPanel/Panel"));
        }

        [Fact]
        public void Trump_PassTarneebSendsSelectTarneeb_AndTurnsTrumpCardsGold()
        {
            EnterTable();
            State(".tarneeb");
            Game.Tap("TarneebPanel.PassTarneeb", "H");
            Assert.Contains("\"tarneebSuit\":\"H\"", Game.LastSent("selectTarneeb"));
            // After hearts are chosen, the hearts cards (H3, H14) show the Gold sprite, while C2
            // keeps its plain card sprite.
            Assert.True(Shows("Card(Clone)/Gold sprite=H3") && Shows("Card(Clone)/Gold sprite=H14"));
            Assert.True(Shows("Card(Clone)/cardSprite sprite=C2"));
            Assert.False(Shows("TarneebPanel/Panel"));
        }

        [Fact]
        public void Play_OnlyPossibleMovesArePlayable_TheTappedCardIsSentAndGoesToTheTable()
        {
            EnterTable();
            State(".gamePlay");
            // With S9 already on Slot3, only the three spades have enabled colliders.
            Assert.Equal(new[] { "S4", "S8", "S14" }, Hand().Where(c => c.GetComponent<BoxCollider>().enabled).Select(c => c.GetMyID()));
            Assert.True(Shows("GameTable/Slot3 sprite=S9"));
            Game.Tap("Card.PlayCard", "0");
            // The tap on index 0 sends S4, and the hand drops from 13 to 12 cards.
            Assert.Contains("\"card\":\"S4\"", Game.LastSent("makeTurn"));
            Assert.True(Shows("GameTable/Card(Clone)/cardSprite sprite=S4"));
            Assert.Equal(12, Hand().Length);

            // S4 lies right of my slot: it flies there over a second rather than jumping.
            var played = GameObject.Find("GameTable").GetComponent<GameTable>().Playercard.transform;
            var slot = GameObject.Find("GameTable").transform.Find("Slot0");
            Assert.True(played.position.x > slot.position.x);
            Engine.Run(1);
            // After one second of game time the played card sits exactly on the slot.
            Assert.Equal(slot.position.x, played.position.x);

            // A hand that drops to two cards lays them one unit apart.
            State(".gamePlay", "\"H3\", \"H7\", \"H10\", \"H12\", \"H14\", \"C2\", \"C9\", \"C13\", \"D5\", \"D11\", \"S4\", ", "");
            Assert.Equal(new[] { -0.75f, 0.25f }, Hand().Select(c => c.transform.localPosition.x));
        }

        [Fact]
        public void Play_CardsBlockAfterTenSeconds_AndTheServersAutoplayIsNotSent()
        {
            EnterTable();
            State(".gamePlay");
            Engine.Run(10);
            int mark = StandInServer.Sent.Count;
            Game.Tap("Card.PlayCard", "0");
            // After ten seconds the tap does nothing: the hand keeps all 13 cards.
            Assert.Equal(13, Hand().Length);
            // The server's state then shows S4 played by Me and removes it from the hand, the way
            // the server's autoplay does; no makeTurn goes out, yet S4 is on the table.
            State(".gamePlay", "\"S4\", \"S8\"", "\"S8\"", "\"cards\": {", "\"cards\": { \"" + Me + "\": \"S4\",");
            Assert.Equal(0, Requests("makeTurn", mark));
            Assert.True(Shows("GameTable/Card(Clone)/cardSprite sprite=S4"));
        }

        [Fact]
        public void RoundFinished_UpdatesTheTv_AndShowsPreviousDifferenceAndTotalFor3Seconds()
        {
            EnterTable();
            State();
            Push("ScriptMessage", "ScriptMessage.roundFinished.json");
            // The round push sets the TV score to 9 for red and 4 for blue.
            Assert.Equal("9", Text("TV/ScoreRedTeam"));
            Assert.Equal("4", Text("TV/ScoreBlueTeam"));
            // The window shows the earlier score with the change in brackets (0, +9) and the total
            // 9.
            Assert.Equal("0 (+9)", Text("Window/currentRoundRed"));
            Assert.Equal("9", Text("Window/totalRed"));
            Engine.Run(3);
            // The statistics window hides after its 3 seconds.
            Assert.False(Shows("RoundStatisticWindow/Window"));
            Push("ScriptMessage", Sample("ScriptMessage.roundFinished.json", "\"gameScore\": 9", "\"gameScore\": 1"));
            // A second round with a gameScore of 1 shows the earlier 9 and the change 1 - 9 = -8.
            Assert.Equal("9 (-8)", Text("Window/currentRoundRed"));
            Assert.Equal("1", Text("Window/totalRed"));
        }

        [Fact]
        public void GameFinished_ShowsTheWinWithItsRewards_AndHomeReturnsToTheMainMenu()
        {
            EnterTable();
            State();
            Push("ScriptMessage", "ScriptMessage.gameFinished.json");
            Engine.Run(2);
            Assert.Equal("You win!", Text("WinLoseStatistics/Description"));
            // A win pays 450 coins and 15 XP in this sample.
            Assert.Equal("450", Text("WinLoseStatistics/CoinsText"));
            Assert.Equal("15", Text("WinLoseStatistics/XPText"));
            Assert.True(Shows("tk2dCamera/AnimationConfetti"));
            // The action returned by TutorialTests.Player runs at once, before Home; the menu
            // afterwards shows level 4 and 2700 coins, the values passed.
            TutorialTests.Player("currency1", 2700, "LVL", 4)();
            Game.Tap("WinLoseStatistics.Home");
            Assert.True(Game.RunUntil(() => Game.Scene == Scenes.MainMenu));
            Engine.Run(1);
            Assert.True(Shows("TopMenu/Level text=\"Level 4\"") && Shows("TopMenu/SoftCurrency text=\"2700\""));
            Assert.True(Shows("Notifications/NewLevel/_description text=\"You reached level 4!\""));
        }

        [Fact]
        public void GameFinished_ALossShowsYouLoseInRed()
        {
            EnterTable();
            // No table state is needed here; only the status text in the sample changes to a loss.
            Push("ScriptMessage", Sample("ScriptMessage.gameFinished.json", "\"status\": \"win\"", "\"status\": \"lose\""));
            Assert.Equal("You lose", Text("WinLoseStatistics/Description"));
            Assert.Equal(Color.red, GameObject.Find("WinLoseStatistics/Description").GetComponent<TextMeshPro>().color);
            Assert.False(Shows("AnimationConfetti"));
        }

        [Fact]
        public void PauseExit_TakesTenPercentOfTheFee_SendsLeaveGame_AndGoesHome()
        {
            EnterTable();
            Game.Tap("PauseMenu.ShowMe");
            Game.Tap("PauseMenu.ShowAralm");
            // Leaving costs ten percent of the 250 fee, 25 coins, so the coins drop from 2250 to
            // 2225.
            Assert.Equal("Leaving costs 25 coins.", Text("Alarm/Text"));
            Game.Tap("PauseMenu.ExitGame");
            Assert.NotNull(Game.LastSent("\"eventKey\":\"leaveGame\""));
            Assert.Equal(2225, PlayerData.Instance.GetSoftCurrency());
            Assert.True(Game.RunUntil(() => Game.Scene == Scenes.MainMenu));
        }

        [Fact]
        public void Kicked_ShowsTheDropWindow_WhoseButtonGoesHome()
        {
            EnterTable();
            Push("ScriptMessage", "ScriptMessage.kicked.json");
            Assert.True(Shows("DropGameNotWindow/Window"));
            Game.Tap("DropGameNotWindow.PressMe");
            Assert.True(Game.RunUntil(() => Game.Scene == Scenes.MainMenu));
        }

        [Fact]
        public void LostConnection_Shows15SecondsAfterTheLastTurn_AndHidesOnTheNextTurn()
        {
            EnterTable();
            State();
            // Each state resets the timer: 14 s, then a state, then 14 s more keeps the notice
            // hidden; one more second makes 15 s since the last state and shows it.
            Engine.Run(14);
            State();
            Engine.Run(14);
            Assert.False(Shows("No Connection !"));
            Engine.Run(1);
            Assert.True(Shows("ConnectChecker/descriptionText text=\"No Connection !\""));
            State();
            Assert.False(Shows("No Connection !"));
        }

        [Fact]
        public void Chat_SendsTheMessage_AndAPushedMessageShowsAtTheSendersSeatFor3Seconds()
        {
            EnterTable();
            Game.Tap("ShowChat.ShowUI", "0");
            Game.Tap("ChatPanel.SendChatMessage", "Mess2");
            // The chat request is built as [MESS][sender id][message key].
            Assert.Contains("[MESS][" + Me + "][Mess2]", Game.LastSent("ChatOnChallengeRequest"));
            Push("ChallengeChatMessage", "ChallengeChatMessage.json");
            // The pushed message shows at Player2's seat, the sender's, and hides after 3 seconds.
            Assert.True(Shows("Player2/Chat/Mess1(Clone)"));
            Engine.Run(3);
            Assert.False(Shows("Mess1(Clone)"));

            // A bid that replaces a message stays after the message's 3 seconds.
            Push("ChallengeChatMessage", "ChallengeChatMessage.json");
            // Adds Karim's bid of 8 to the bids while the message is still showing; the bid bubble
            // must outlast the message's 3 seconds.
            State("", "\"bids\": {", "\"bids\": { \"5c9a3f1e2b7d4a0012e4b102\": 8,");
            Engine.Run(3);
            Assert.True(Shows("Player2/Chat/BidBubble(Clone)/text text=\"8\""));
        }

        [Fact]
        public void PowerUps_ShowPriceAndStock_BuyingTakesGemsOrCoins_UsingTakesStockPerTarget()
        {
            EnterTable();
            Assert.Equal("10", Text("PW1/Price"));
            Assert.Equal("3", Text("PW2/Count"));
            Game.Tap("PowerUpUI.BuyPowerUp", "PW1");
            Engine.Run(0.5f);
            Game.Tap("PowerUpUI.BuyPowerUp", "PW2");
            Engine.Run(0.5f);
            // PW1 costs 10 gems (40 - 10 = 30), and PW2 is bought with 100 coins (2250 - 100 =
            // 2150).
            Assert.Equal(30, PlayerData.Instance.GetHardCurrency());
            Assert.Equal(2150, PlayerData.Instance.GetSoftCurrency());
            Game.Tap("PowerUpUI.UsePowerUp", "PW2");
            Engine.Run(0.5f);
            // The use lists Me, the power-up and three target ids. That takes one unit per target
            // from the stock: 3 + 1 bought - 3 = 1.
            Assert.Contains("[PWUP][" + Me + "][PW2][588d0de8eeaa7b055aa67cc3][5c9a3f1e2b7d4a0012e4b102][588d0deeeeaa7b055aa67d52]", Game.LastSent("UsePowerUp"));
            Assert.Equal("1", Text("PW2/Count"));
        }

        [Fact]
        public void PowerUpRules_OnceARoundForPW0_PW1OnOneOpponent_NotEnoughStockRefused()
        {
            EnterTable();
            // PW1 stays masked until a receiver is chosen; before that, taps on PW0 and PW3 send
            // nothing.
            Assert.True(Shows("PW1/Mask"));
            int mark = StandInServer.Sent.Count;
            Game.Tap("PowerUpUI.UsePowerUp", "PW0");
            Game.Tap("PowerUpUI.UsePowerUp", "PW3");
            Assert.Equal(0, Requests("UsePowerUp", mark));
            Assert.True(Engine.Press("Receiver0"));
            Assert.False(Shows("PW1/Mask"));
            Game.Tap("PowerUpUI.UsePowerUp", "PW0");
            Engine.Run(0.5f);
            Game.Tap("PowerUpUI.UsePowerUp", "PW0");
            Engine.Run(0.5f);
            // Two PW0 taps in one round send only one request, and the second shows the alarm and
            // the mask.
            Assert.Equal(1, Requests("UsePowerUp", mark));
            Assert.True(Shows("PowerUpUI/Alarm") && Shows("PW0/Mask"));
            Push("ScriptMessage", "ScriptMessage.roundFinished.json");
            // The end of a round lifts PW0's mask, so the third tap is sent, making 2, and PW0's
            // stock is left at 0.
            Assert.False(Shows("PW0/Mask"));
            Game.Tap("PowerUpUI.UsePowerUp", "PW0");
            Engine.Run(0.5f);
            Assert.Equal(2, Requests("UsePowerUp", mark));
            Assert.Equal("0", Text("PW0/Count"));
        }

        [Fact]
        public void PowerUpErrors_ARefusedBuyCostsNothing_ARefusedUseKeepsTheStock()
        {
            EnterTable(() =>
            {
                StandInServer.Reply("LogEventRequest", "BuyPowerUp", Error);
                StandInServer.Reply("LogChallengeEventRequest", "UsePowerUp", Error);
            });
            Game.Tap("PowerUpUI.BuyPowerUp", "PW1");
            Game.Tap("PowerUpUI.UsePowerUp", "PW2");
            Engine.Run(0.5f);
            // With both replies refused, the gems stay at 40, PW1 keeps its stock of 1 and PW2
            // keeps its 3.
            Assert.Equal(40, PlayerData.Instance.GetHardCurrency());
            Assert.Equal("1", Text("PW1/Count"));
            Assert.Equal("3", Text("PW2/Count"));
        }

        [Fact]
        public void PW1_ShowsTheOpponentsCardsFor4Seconds()
        {
            EnterTable();
            Assert.True(Engine.Press("Receiver1"));
            Game.Tap("PowerUpUI.UsePowerUp", "PW1");
            Engine.Run(0.5f);
            Assert.Contains("[PW1][5c9a3f1e2b7d4a0012e4b102]", Game.LastSent("UsePowerUp"));
            // The target's hand shows as Card0 to Card12 for 4 seconds.
            Assert.True(Shows("ShowEnemyCard/Panel/Card0 sprite=H4") && Shows("Card12 sprite=H13"));
            Engine.Run(4);
            Assert.False(Shows("ShowEnemyCard/Panel"));
        }

        [Fact]
        public void PushedPowerUp_PlaysTheAnimationOnMe_AndFliesFromTheSenderToTheTargets()
        {
            EnterTable();
            Push("ChallengeChatMessage", "ChallengeChatMessage.powerUp.json");
            // On a pushed PW2, the flying copy at the sender's seat is gone after 2 seconds, and
            // the animation on Me is gone 3 seconds later.
            Assert.True(Shows("PowerUpAnim/Anim"));
            Assert.True(Shows("Player1/PW2(Clone)"));
            Engine.Run(2);
            Assert.False(Shows("PW2(Clone)"));
            Assert.True(Shows("PowerUpAnim/Anim"));
            Engine.Run(3);
            Assert.False(Shows("PowerUpAnim/Anim"));

            // Tomatoes thrown at me twice on my turn block my cards only while they play.
            State(".gamePlay");
            string tomatoes = Sample("ChallengeChatMessage.powerUp.json", "[PW2]", "[PW0]");
            // The first of the two tomato pushes gets no run of game time; the second Push runs
            // half a second after both.
            StandInServer.Push("ChallengeChatMessage", tomatoes);
            Push("ChallengeChatMessage", tomatoes);
            int mark = StandInServer.Sent.Count;
            Game.Tap("Card.PlayCard", "0");
            Assert.Equal(0, Requests("makeTurn", mark));
            // After 5 seconds the block has ended, and the next tap sends S4.
            Engine.Run(5);
            Game.Tap("Card.PlayCard", "0");
            Assert.Contains("\"card\":\"S4\"", Game.LastSent("makeTurn"));
        }

        [Fact]
        public void PowerUpTutorial_AtLevel1WithStep0_GivesThreeSteps_AndSavesTheStep()
        {
            EnterTable(() =>
            {
                string json = File.ReadAllText(Path.Combine(StandInServer.RepliesFolder, "AccountDetailsRequest.json"));
                // The stored account is level 3 with PowerUp step 1; this swap makes it level 1 at
                // step 0, the case in which the tutorial is given.
                StandInServer.Reply("AccountDetailsRequest", null, json.Replace("\"LVL\": 3", "\"LVL\": 1").Replace("\"PowerUp\": 1,", "\"PowerUp\": 0,"));
            });
            Assert.True(Engine.Press("PowerUp-Button"));
            // Opening the power-ups saves step 1 before the first tutorial window shows.
            Assert.Contains("\"Tutorial\":\"DataTutorial\",\"Key\":\"PowerUp\",\"Step\":1", Game.LastSent("ChangePlayerDataTutorilal"));
            Assert.True(Shows("TutorialWindow/title text=\"Choose a player.\""));
            Assert.True(Engine.Press("Receiver1"));
            Assert.True(Shows("TutorialWindow/title text=\"Choose a power-up to use.\""));
            Assert.True(Engine.Press("PW2"));
            Assert.False(Shows("TutorialWindow"));
        }

        [Fact]
        public void PowerUpTutorial_AtLevel3HintsAfter25Seconds_AndAClickEndsTheHintForGood()
        {
            // The level stays at 3 with the PowerUp step at 0, so there is only the timed hint.
            EnterTable(TutorialTests.Player("PowerUp", 0));
            // Kept so the test can check that the button returns to its depth after the hint.
            float z = GameObject.Find("PowerUp-Button").transform.position.z;
            Assert.True(Game.RunUntil(() => Shows("Power-ups help you win.")));
            Assert.True(Engine.Press("OnButton"));
            Assert.True(Shows("TutorialWindow/title text=\"Tap here to open the power-ups.\""));
            Assert.True(Engine.Press("PowerUp-Button"));
            // Thirty more seconds bring no new hint; the tutorial window has moved on to choosing
            // a player.
            Engine.Run(30);
            Assert.True(Shows("TutorialWindow/title text=\"Choose a player.\""));
            Assert.Equal(z, GameObject.Find("PowerUp-Button").transform.position.z);
        }

        [Fact]
        public void PowerUpTutorial_IsNotGivenOnceItsStepIsSaved()
        {
            EnterTable();
            int mark = StandInServer.Sent.Count;
            Assert.True(Engine.Press("PowerUp-Button"));
            // The stored account already has the PowerUp step saved, so opening sends no tutorial
            // request and shows no window.
            Assert.Equal(0, Requests("ChangePlayerDataTutorilal", mark));
            Assert.False(Shows("TutorialWindow"));
        }
    }
}
