/*
 * Tests the menu onboarding and the basic tutorial table. Setup helpers rewrite the stored account
 * reply so the player looks new or at a given level, push server messages that start the tutorial
 * table or hand the player a turn, and close notices that stand in the way. The tests then check
 * which tutorial events were logged, what is shown, and how XP and level change. TutorialBasic
 * keeps its step in a static field that outlives a single test, so it is reset by reflection
 * before each table.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Tarneeb.ActionPhase;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.MainMenu;
using Tarneeb.Player;
using Tarneeb.Tutorial;
using UnityEngine.StandIn;
using Xunit;
using StandInServer = GameSparks.StandIn.Server;

namespace Tarneeb.Tests
{
    /// <summary>Job 19: the menu onboarding (TutorialOne, PreGameTutor) and the basic tutorial table.</summary>
    public class TutorialTests
    {
        /// <summary>The stored player with values of its account data changed (key, value, ...; first match: DataTutorial, or LVL).</summary>
        internal static Action Player(params object[] changes)
        {
            return () =>
            {
                string json = File.ReadAllText(Path.Combine(StandInServer.RepliesFolder, "AccountDetailsRequest.json"));
                // Changes come in pairs of key and value, so the array length must be even. Each
                // regex replaces only the first "key": digits in the file, so
                // Player("FirstUserMenu", 0) turns "FirstUserMenu": 3 into "FirstUserMenu": 0. The
                // pattern expects the space after the colon that the stored file uses.
                for (int i = 0; i < changes.Length; i += 2)
                {
                    json = new Regex("\"" + changes[i] + "\": \\d+").Replace(json, "\"" + changes[i] + "\": " + changes[i + 1], 1);
                }
                StandInServer.Reply("AccountDetailsRequest", null, json);
            };
        }

        private static string Tutorial(string key, int step)
        {
            // Builds the body fragment the client logs when a DataTutorial key moves to a step,
            // for matching against sent requests.
            return "\"eventKey\":\"ChangePlayerDataTutorilal\",\"Tutorial\":\"DataTutorial\",\"Key\":\"" + key + "\",\"Step\":" + step;
        }

        private static string StepSent(int step)
        {
            // The trailing comma keeps stepId 7 from matching 73 or 74.
            return Game.LastSent("\"eventKey\":\"basicTutorial\",\"stepId\":" + step + ",");
        }

        /// <summary>A new player: the menu shows the intro; its second press creates the tutorial table, which then opens.</summary>
        private static void ToTutorialTable()
        {
            // Resets the static tutorial step to 0; otherwise a table run by an earlier test would
            // start this one mid-way.
            typeof(TutorialBasic).GetField("step", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0);
            Game.ToMainMenu(Player("FirstUserMenu", 0));
            // The first press shows the practice-game text and the second sends CreateTable, as
            // the test below checks.
            Game.Tap("PreGameTutor.ShowNewWindow");
            Game.Tap("PreGameTutor.ShowNewWindow");
            StandInServer.Push("ChallengeStartedMessage", "ChallengeStartedMessage.basicTutorial.json");
            // Waiting for both the scene and step 1 makes sure the table has really started its
            // steps.
            Assert.True(Game.RunUntil(() => Game.Scene == Scenes.ActivePhase && StepSent(1) != null), "the tutorial table did not start");
        }

        /// <summary>My turn in the card play, with hand as my cards, all of them playable.</summary>
        private static void MyTurn(params string[] hand)
        {
            // The stored game-play state is reused with playerCards and possibleMoves both set to
            // the hand, so every card is legal and index 0 is always the first remaining card.
            var message = JsonNode.Parse(File.ReadAllText(Path.Combine(StandInServer.RepliesFolder, "push", "ScriptMessage.tableState.gamePlay.json")));
            var state = message["data"]["tableState"];
            state["playerCards"] = new JsonArray(hand.Select(c => (JsonNode)c).ToArray());
            state["possibleMoves"] = new JsonArray(hand.Select(c => (JsonNode)c).ToArray());
            StandInServer.Push("ScriptMessage", message.ToJsonString());
            Engine.Run(0.5f);
        }

        /// <summary>Closes the other notices in front (e.g. an achievement) until the one with text shows.</summary>
        private static void Notice(string text)
        {
            // Closes at most five notices, then asserts, so a missing notice fails instead of
            // looping.
            for (int i = 0; i < 5 && !Engine.Show().Contains(text); i++) { Game.Tap("NotificationWindow.ButtonClose"); }
            Assert.Contains(text, Engine.Show());
        }

        private static int PanelId()
        {
            var panel = Engine.Find<TutorialBasicNotWindow>();
            // Returns -1 when no panel is open, otherwise its id, so a changed id shows the panel
            // has moved on.
            return panel == null ? -1 : panel.GetMyId();
        }

        [Fact]
        public void NewPlayerGetsTheIntroThenTheTutorialTable()
        {
            Game.ToMainMenu(Player("FirstUserMenu", 0));
            Assert.Contains("Welcome to Tarneeb! Let's learn the basics.", Engine.Show());
            // Showing the intro logs step 1 of FirstUserMenu.
            Assert.NotNull(Game.LastSent(Tutorial("FirstUserMenu", 1)));
            Game.Tap("PreGameTutor.ShowNewWindow");
            Assert.Contains("Let's play a practice game.", Engine.Show());
            // One press only changes the text; the table is created on the second.
            Assert.Null(Game.LastSent("CreateTable"));
            Game.Tap("PreGameTutor.ShowNewWindow");
            Assert.Contains("\"TableId\":\"basicTutorial\"", Game.LastSent("CreateTable"));
            StandInServer.Push("ChallengeStartedMessage", "ChallengeStartedMessage.basicTutorial.json");
            Assert.True(Game.RunUntil(() => Game.Scene == Scenes.ActivePhase));
        }

        [Fact]
        public void TutorialTableWalksItsStepsAndWaitsForMyMoves()
        {
            ToTutorialTable();
            Assert.Contains("The player across from you is your partner.", Engine.Show());
            // BT3, BT4, BT5 on step 1, then BT6 on step 2; step 3 waits for my bid.
            for (int i = 0; i < 4; i++) { Game.Tap("TutorialBasicNotWindow.PressMe"); }
            Engine.Run(3);
            Assert.NotNull(StepSent(3));
            Assert.Null(StepSent(4));
            Game.Tap("Bidding.PressBidding", "7");
            Assert.NotNull(StepSent(4));
            // The tutorial bid is logged as a step and never sent as a real makeBid.
            Assert.Null(Game.LastSent("makeBid"));

            // Every later turn of mine is a card: a step that neither a panel press nor the timer passes.
            var hand = new[] { "H3", "H7", "H10", "H12", "H14", "C2", "C9", "C13", "D5", "D11", "S4", "S8", "S14" }.ToList();
            // Each round notes the count of tutorial requests and the panel id, then runs the
            // clock if no panel is open or presses the panel if one is. If neither changed, the
            // step is waiting for a card, so a turn is pushed and the first card played. The guard
            // caps the loop at 300 rounds. The 13 cards must run out exactly when step 73 arrives.
            for (int guard = 0; StepSent(73) == null && guard < 300; guard++)
            {
                int steps = StandInServer.Sent.Count(r => r.Contains("basicTutorial"));
                int window = PanelId();
                if (window < 0) { Engine.Run(1.2f); } else { Game.Tap("TutorialBasicNotWindow.PressMe"); }
                if (steps == StandInServer.Sent.Count(r => r.Contains("basicTutorial")) && window == PanelId())
                {
                    MyTurn(hand.ToArray());
                    Game.Tap("Card.PlayCard", "0");
                    hand.RemoveAt(0);
                }
            }
            Assert.NotNull(StepSent(73));
            Assert.Empty(hand);
            Assert.Null(Game.LastSent("makeTurn"));
            Engine.Run(3);
            // Step 73 is the last one; no step 74 follows even with time.
            Assert.Null(StepSent(74));
        }
    
        [Fact]
        public void SkippingTheTutorialAddsTheRepliedXpAndGoesOnWithTheOnboarding()
        {
            // AvatarQuick 0 lets the customize step follow the skip.
            Game.ToMainMenu(Player("FirstUserMenu", 0, "AvatarQuick", 0));
            int xp = PlayerData.Instance.GetXP();
            Game.Tap("PreGameTutor.Cancel");
            Notice("Skip tutorial");
            Game.Tap("NotificationWindow.Button");
            Engine.Run(1);
            Assert.NotNull(Game.LastSent("\"eventKey\":\"SkipBasicTutorial\""));
            // XP and level follow the skip reply; the refused case below keeps the stored level 3.
            Assert.Equal(xp + 10, PlayerData.Instance.GetXP());
            Assert.Equal(2, PlayerData.Instance.GetLVL());
            Assert.Contains("XPBar/m_LvlText text=\"Level 2\"", Engine.Show());
            Notice("Customize your look here.");
        }

        [Fact]
        public void SkipRefusedOrFailedLeavesThePlayerAsHeWas()
        {
            // No: the intro comes back and nothing is sent.
            Game.ToMainMenu(Player("FirstUserMenu", 0));
            Game.Tap("PreGameTutor.Cancel");
            Notice("Skip tutorial");
            Game.Tap("NotificationWindow.Button1");
            Engine.Run(1);
            // The intro window stays open after a refusal.
            Assert.NotNull(Engine.Find<PreGameTutor>());
            Assert.Null(Game.LastSent("SkipBasicTutorial"));

            // Yes, but the server refuses: XP and level stay.
            Game.ToMainMenu(() => { Player("FirstUserMenu", 0)(); StandInServer.Reply("LogEventRequest", "SkipBasicTutorial", "{\"error\":{\"code\":\"refused\"}}"); });
            int xp = PlayerData.Instance.GetXP();
            Game.Tap("PreGameTutor.Cancel");
            Notice("Skip tutorial");
            Game.Tap("NotificationWindow.Button");
            Engine.Run(1);
            Assert.NotNull(Game.LastSent("SkipBasicTutorial"));
            Assert.Equal(xp, PlayerData.Instance.GetXP());
            Assert.Equal(3, PlayerData.Instance.GetLVL());
        }

        [Fact]
        public void OnboardingWalksCustomizeThenQuickPlay()
        {
            Game.ToMainMenu(Player("AvatarQuick", 0));
            Notice("Customize your look here.");
            Game.Tap("NotificationWindow.ButtonClose");
            Assert.NotNull(Engine.Find<Customize>());
            // The customize check stays true while the step is pending, and step 1 is not yet
            // logged.
            Assert.True(TutorialOne.instance.ChekCustomize());
            Assert.Null(Game.LastSent(Tutorial("AvatarQuick", 1)));

            // Buying the chosen clothes ends the customize step; the quick-play step follows.
            PlayerCustomizationData.Instance.SetHairs(Hairs.H3, true);
            Game.Tap("Customize.PutOnNewCloting", "Close");
            Engine.Run(1);
            // Both the end of customize and the start of quick play are logged.
            Assert.NotNull(Game.LastSent(Tutorial("AvatarQuick", 1)));
            Assert.NotNull(Game.LastSent(Tutorial("AvatarQuick", 2)));
            Assert.False(TutorialOne.instance.ChekCustomize());
            Notice("Tap Quick Play to join a table.");
            Game.Tap("NotificationWindow.ButtonClose");
            Assert.NotNull(Engine.Find<QuickPlay>());
        }

        [Fact]
        public void BoosterStepWaitsForItsLevelAndIsNotMarkedDone()
        {
            // The default stored player is below the booster level.
            Game.ToMainMenu();
            Assert.DoesNotContain("Boosters give extra XP and coins.", Engine.Show());

            // Level 4 brings up the booster hint.
            Game.ToMainMenu(Player("LVL", 4));
            Notice("Boosters give extra XP and coins.");
            Game.Tap("NotificationWindow.ButtonClose");
            Assert.NotNull(Engine.Find<Customize>());
            Notice("Pick a booster here.");
            // No Booster key is logged, so the step is not marked done.
            Assert.Null(Game.LastSent("\"Key\":\"Booster\""));
        }
    }
}
