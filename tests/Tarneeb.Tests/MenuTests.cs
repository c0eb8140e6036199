/*
 * Drives the main menu through the engine's text dump of the scene: each test logs in with the
 * stored player, then checks the HUD, the notification windows, the level-up notice, the settings
 * window and the language switch. Shown renders the scene as lines of object paths and properties,
 * and assertions match substrings of that dump, so expected text must keep the dump's exact
 * newlines and quoting. Press and Game.Tap act on the scene, and Engine.Step or Engine.Run must
 * follow before the dump is read again so the UI has a frame to react. Every test starts with the
 * achievement notice open, and most close it first with Button2.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using ArabicSupport;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.Error;
using Tarneeb.Notification;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using StandInServer = GameSparks.StandIn.Server;

namespace Tarneeb.Tests
{
    /// <summary>Jobs 3, 4, 36, 37, 39: HUD, notices, level-up notice, settings and the language switch.</summary>
    public class MenuTests
    {
        /// <summary>
        /// Strips carriage returns so expected strings written with \n match the dump on every
        /// platform.
        /// </summary>
        private static string Shown { get { return Engine.Show().Replace("\r", ""); } }

        private static void Press(string button)
        {
            // Fails with the button's name when no active button matches, instead of leaving a
            // later assertion to fail with less to go on; the Step gives the window one frame to
            // handle the press.
            Assert.True(Engine.Press(button), "no active button " + button);
            Engine.Step();
        }

        /// <summary>Logs in with the stored player; the achievement notice CallWindnows raises is open after it.</summary>
        private static void ToMenu(Action setup = null)
        {
            // The optional setup is handed to Game.ToMainMenu, which the settings test uses to
            // rewrite a server reply before login.
            Game.ToMainMenu(setup);
            // Waits for the achievement notice window to appear in the dump, with 3 as RunUntil's
            // limit, so every test begins with that notice on top.
            Assert.True(Game.RunUntil(() => Shown.Contains("Notifications/OkNoClose\n"), 3));
        }

        private static NotificationData Notice(TextKeys title, int[] buttons, List<int> answers, int tag)
        {
            // Builds a notice whose answer callback records tag plus the pressed button index, so
            // one list shows which notice answered and with which button: tag 20 and Button2 give
            // 22.
            var data = new NotificationData();
            data.SetTitleKey(title);
            data.SetButtons(buttons);
            data.SetNextAction(answer => answers.Add(tag + answer));
            return data;
        }

        [Fact]
        public void TheHudFollowsThePlayersData()
        {
            ToMenu();
            Assert.Contains("TopMenu/Level text=\"Level 3\"\nTopMenu/SwagPoints text=\"120\"\nTopMenu/SoftCurrency text=\"2500\"\nTopMenu/HardCurrency text=\"40\"", Shown);
            Assert.Contains("Character/Man/A1(Clone) sprite=A1", Shown);
            // XP 45 at level 3: (45 - 36) / (52 - 36).
            Assert.Equal(9f / 16, Engine.Find<tk2dClippedSprite>().ClipRect.width, 3);
            // Currencies changed after the menu is up must show in the HUD within a second, so the
            // labels follow PlayerData and not only the login values.
            PlayerData.Instance.SetSoftCurrency(2650);
            PlayerData.Instance.SetHardCurrency(38);
            Engine.Run(1);
            Assert.Contains("TopMenu/SoftCurrency text=\"2650\"\nTopMenu/HardCurrency text=\"38\"", Shown);
        }

        [Fact]
        public void PastTheLastLevelTheBarIsAllXpOverTheLastThreshold()
        {
            ToMenu();
            // Level 50 has no next threshold, so the bar width is XP over the last threshold: 4584
            // / 9169, about 0.5.
            PlayerData.Instance.SetLVL(50);
            PlayerData.Instance.SetXP(4584);
            Engine.Step();
            Assert.Equal(4584f / 9169, Engine.Find<tk2dClippedSprite>().ClipRect.width, 3);
        }

        [Fact]
        public void StackedNoticesShowLastFirstAndAnswerWithTheButtonPressed()
        {
            ToMenu();
            var answers = new List<int>();
            // Two notices are queued while the achievement notice is still open: tag 10 with
            // buttons 0, 1 and 2, then tag 20 with only button 2.
            NotifacationMeneger.Instance.ShowNotification(Notice(TextKeys.NotW3, new[] { 0, 1, 2 }, answers, 10));
            NotifacationMeneger.Instance.ShowNotification(Notice(TextKeys.NotW33, new[] { 2 }, answers, 20));
            // Closing the achievement notice brings up the newest notice first, the single-button
            // Error notice, which has no Button1.
            Press("OkNoClose/Button2");
            Assert.Contains("OkNoClose/_title text=\"Error\"", Shown);
            Assert.DoesNotContain("OkNoClose/Button1", Shown);
            Press("OkNoClose/Button2");
            Assert.Contains("OkNoClose/_title text=\"Not enough coins\"", Shown);
            // Answers are 20 + 2 = 22 for the Error notice and 10 + 0 = 10 for the earlier one, in
            // the order they were closed; the window leaves the dump once both are answered.
            Press("OkNoClose/Button0");
            Assert.Equal(new[] { 22, 10 }, answers);
            Assert.DoesNotContain("Notifications/OkNoClose", Shown);
        }

        [Fact]
        public void ANoticeWithoutTitleOrDescriptionLeavesThemShownOnTheNext()
        {
            ToMenu();
            Press("OkNoClose/Button2");
            var answers = new List<int>();
            NotifacationMeneger.Instance.ShowNotification(Notice(TextKeys.NotW33, new[] { 2 }, answers, 0));
            // A notice without a description has no _description line in the dump.
            Assert.DoesNotContain("OkNoClose/_description", Shown);
            Press("OkNoClose/Button2");
            var untitled = Notice(TextKeys.None, new[] { 2 }, answers, 0);
            untitled.SetDescription(TextKeys.BT12);
            NotifacationMeneger.Instance.ShowNotification(untitled);
            // TextKeys.None as the title hides the title line in the same way.
            Assert.DoesNotContain("OkNoClose/_title", Shown);
            Press("OkNoClose/Button2");
            var both = Notice(TextKeys.NotW15, new[] { 0, 1 }, answers, 0);
            both.SetDescription(TextKeys.NotW16);
            NotifacationMeneger.Instance.ShowNotification(both);
            // After two notices each missing one part, a notice with both shows title and
            // description again, so a hidden part does not stay hidden.
            Assert.Contains("OkNoClose/_title text=\"Save changes?\"", Shown);
            Assert.Contains("OkNoClose/_description text=\"Buy the selected items?\"", Shown);
        }

        [Fact]
        public void ASecondNoticeLibraryLeavesTheFirstInUse()
        {
            ToMenu();
            Press("OkNoClose/Button2");
            // A second NotificationWindowsLibrary is added and given a frame; the next notice must
            // still open with its title, so the first library stays in use.
            new GameObject("SecondLibrary").AddComponent<NotificationWindowsLibrary>();
            Engine.Step();
            NotifacationMeneger.Instance.ShowNotification(Notice(TextKeys.NotW33, new[] { 2 }, new List<int>(), 0));
            Assert.Contains("OkNoClose/_title text=\"Error\"", Shown);
        }

        [Fact]
        public void ALevelUpShowsTheItemsItUnlocksAndCanOpenCustomize()
        {
            ToMenu();
            Assert.DoesNotContain("Notifications/NewLevel", Shown);
            // Raising the level while the achievement notice is open does not open the level-up
            // notice at once; it appears only after that notice is closed.
            PlayerData.Instance.SetLVL(4);
            Assert.DoesNotContain("Notifications/NewLevel", Shown);
            Press("OkNoClose/Button2");
            string shown = Shown;
            Assert.Contains("NewLevel/_title text=\"Congratulations!\"\nNotifications/NewLevel/_description text=\"You reached level 4!\"", shown);
            Assert.Contains("ManItem(Clone) sprite=F3", shown);
            Assert.Contains("ManItem(Clone) sprite=S3", shown);
            // Exactly two unlocked items are listed for level 4, F3 and S3; the regex counts every
            // ManItem sprite in the dump.
            Assert.Equal(2, Regex.Matches(shown, "ManItem\\(Clone\\) sprite=").Count);
            Press("NewLevel/Customize");
            Assert.Contains("\nCustomize\n", Shown);
        }

        [Fact]
        public void SettingsRestoreSoundAndMusicAndSendTheToggle()
        {
            ToMenu(() =>
            {
                // Rewrites the stored AccountDetailsRequest reply before login so the account
                // arrives with Sound 0 while Music stays on.
                string json = File.ReadAllText(Path.Combine(StandInServer.RepliesFolder, "AccountDetailsRequest.json"));
                StandInServer.Reply("AccountDetailsRequest", null, Regex.Replace(json, "\"Sound\": 1", "\"Sound\": 0"));
            });
            Game.Tap("MainMenuController.ButtonOpenWindow", "Settings");
            Assert.Contains("Settings/m_SoundText text=\"Sound: Off\"\nSettings/m_MusicText text=\"Music: On\"\nSettings/m_Sound sprite=BtnBgRed\nSettings/m_Music sprite=BtnBgGreen", Shown);
            // Counts the messages sent so far so SentSince returns only what the toggle sends.
            int mark = StandInServer.Sent.Count;
            // Argument 2 toggles music: the client logs both audio values, Music 0 and the current
            // Sound 0, then requests the account details again.
            Game.Tap("SettingsWindow.SoundButton", "2");
            Assert.Equal(new[] { "LogEventRequest {\"eventKey\":\"Audio\",\"Key\":\"Music\",\"Value\":0}",
                "LogEventRequest {\"eventKey\":\"Audio\",\"Key\":\"Sound\",\"Value\":0}", "AccountDetailsRequest {}" }, Game.SentSince(mark));
            Assert.Contains("Settings/m_MusicText text=\"Music: Off\"", Shown);
            // Argument 1 toggles sound back on; LastSent finds the newest message containing
            // "Sound", which must carry Value 1.
            Game.Tap("SettingsWindow.SoundButton", "1");
            Assert.Contains("Settings/m_SoundText text=\"Sound: On\"", Shown);
            Assert.Equal("LogEventRequest {\"eventKey\":\"Audio\",\"Key\":\"Sound\",\"Value\":1}", Game.LastSent("\"Sound\""));
        }

        [Fact]
        public void SwitchingTheLanguageInSettingsRelabelsTheMenu()
        {
            ToMenu();
            Press("OkNoClose/Button2");
            Game.Tap("MainMenuController.ButtonOpenWindow", "Settings");
            Game.Tap("SettingsWindow.ShowLanguageWindow");
            var log = new StringWriter();
            var console = Console.Out;
            // Console output is captured to read the analytics line written when the settings
            // window closes; restoring it in finally keeps a failed assertion from leaving later
            // tests writing into this buffer.
            Console.SetOut(log);
            try
            {
                Press("LanguageWindow/AR");
                // The mask covers the menu while the language changes, and 1.5 seconds of frames
                // let the switch finish and close the settings window.
                Assert.Contains("Notifications/Mask", Shown);
                Engine.Run(1.5f);
            }
            finally { Console.SetOut(console); }
            Assert.Contains("GA> NewDesignEvent CloseWindow-SettingsWindow", log.ToString());
            string shown = Shown;
            // Expected Arabic labels are shaped with the same ArabicSupport call the menu uses,
            // since the dump holds the shaped text; the level label keeps the player's level 3.
            Assert.Contains("MainMenu/QuickPlayButton text=\"" + ArabicFixer.Fix("لعب سريع") + "\"", shown);
            Assert.Contains("TopMenu/Level text=\"" + ArabicFixer.Fix("المستوى 3") + "\"", shown);
            Assert.DoesNotContain("Settings", shown);
            Assert.DoesNotContain("Notifications/Mask", shown);
            // The choice is stored in PlayerPrefs under Localization as 1, so it outlives the
            // scene.
            Assert.Equal(1, PlayerPrefs.GetInt("Localization"));
        }

        [Fact]
        public void MissingCurrencyNoticesOfferVideoOnlyForCoinsAndAnswerTheCaller()
        {
            ToMenu();
            Press("OkNoClose/Button2");
            var answers = new List<string>();
            // Code 100 with amount 200 opens the coins notice asking for 200 more, and the
            // callback records code and pressed button as "code:button".
            ErrorParser.Instance.SetLocalError(100, 200, (code, answer) => answers.Add(code + ":" + answer));
            Assert.Contains("OkNoClose/_description text=\"You need 200 more coins.\"", Shown);
            Press("OkNoClose/Button0");
            // Code 102 opens the swag notice, which has no Button0, the video offer, so only the
            // coins notice offers one; Button1 answers 1, giving "102:1".
            ErrorParser.Instance.SetLocalError(102, 30, (code, answer) => answers.Add(code + ":" + answer));
            Assert.Contains("OkNoClose/_title text=\"Not enough swag\"", Shown);
            Assert.DoesNotContain("OkNoClose/Button0", Shown);
            Press("OkNoClose/Button1");
            Assert.Equal(new[] { "100:0", "102:1" }, answers);
        }
    }
}
