using System;
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;
using ArabicSupport;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.Player;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using StandInServer = GameSparks.StandIn.Server;

namespace Tarneeb.Tests
{
    /// <summary>Jobs 1-3, 40, 41: start-up login, update gate, no connection, languages, push and analytics.</summary>
    public class StartTests
    {
        /// <summary>The stored DeviceAuthenticationRequest reply, changed.</summary>
        public static Action Auth(Action<JsonObject> change)
        {
            // The read and the reply happen only when the returned action is called, which the
            // tests do by passing it to Game.Boot or Game.ToMainMenu, so each call starts from a
            // fresh copy of the stored file.
            return () =>
            {
                var json = JsonNode.Parse(File.ReadAllText(Path.Combine(StandInServer.RepliesFolder, "DeviceAuthenticationRequest.json"))).AsObject();
                change(json);
                StandInServer.Reply("DeviceAuthenticationRequest", null, json.ToJsonString());
            };
        }

        private static int Count(string request)
        {
            // Sent entries are the request name, a space, then the body, so the space stops a name
            // from counting longer names that begin with it.
            return StandInServer.Sent.Count(s => s.StartsWith(request + " "));
        }

        [Fact]
        public void LoginLoadsThePlayerAndOpensTheMainMenuKeepingTheSharedObjects()
        {
            // Console output is captured because the analytics line is checked in it, and the
            // finally puts the real writer back even if the boot throws.
            var log = new StringWriter();
            var console = Console.Out;
            Console.SetOut(log);
            try { Game.ToMainMenu(); }
            finally { Console.SetOut(console); }

            // Only prefixes are compared, so the push entry pins its whole body while the log
            // event is matched just up to its eventKey.
            string[] order = { "DeviceAuthenticationRequest", "PushRegistrationRequest {\"deviceOS\":\"FCM\",\"pushId\":\"standin-token\"}",
                "AccountDetailsRequest", "ListLeaderboardsRequest", "ListAchievementsRequest", "LogEventRequest {\"eventKey\":\"FriendMainDetalis\"" };
            var sent = StandInServer.Sent.ToList();
            // Each prefix maps to the index of its first match; all must be found and already
            // ascending, so [0,1,2,3,4,7] passes but [0,2,1,3,4,7] or any -1 fails, printing the
            // whole sent list.
            var at = order.Select(o => sent.FindIndex(s => s.StartsWith(o))).ToArray();
            Assert.True(at.All(i => i >= 0) && at.SequenceEqual(at.OrderBy(i => i)), string.Join("\n", sent));
            Assert.Contains("GA> NewDesignEvent GuestLogin", log.ToString());
            Assert.Equal("Sami", PlayerData.Instance.GetName());
            Assert.Equal(3, GameData.Instance.GetOpenLvl(Hairs.H3));
            Assert.Equal("Quick Play", TextData.Instance.GetText(TextKeys.MM2));
            string shown = Engine.Show();
            // The newline after GameSparks makes it match only a line that ends with that exact
            // name, and carriage returns are stripped below so this holds with Windows line
            // endings.
            foreach (var kept in new[] { "GameManager/LanguageManager", "GameManager/ServerTime", "GameManager/FirebaseController", "GameManager/GameAnalytics", "GameSparks\n" })
            {
                Assert.Contains(kept, shown.Replace("\r", ""));
            }
            Assert.True(LanguageManager.instance.isLanguagesLoaded);
        }

        [Fact]
        public void ANewPlayerGoesToCreateCharacters()
        {
            // With no displayName in the auth reply, the player counts as new.
            Game.Boot(Auth(json => json.Remove("displayName")));
            Assert.True(Game.RunUntil(() => Game.Scene == Scenes.CreateCharacters), Game.Scene);
        }

        [Fact]
        public void AnAuthenticationErrorRetriesUntilTheServerAnswers()
        {
            Game.Boot(() => StandInServer.Reply("DeviceAuthenticationRequest", null, "{\"error\":{\"auth\":\"failed\"}}"));
            // At least three sends prove the retry loop, and no account request proves nothing
            // loads after a failed auth.
            Assert.True(Game.RunUntil(() => Count("DeviceAuthenticationRequest") >= 3));
            Assert.Equal(0, Count("AccountDetailsRequest"));
            // Clearing the override lets the next attempt succeed, so the boot carries on to the
            // main menu.
            StandInServer.Reply("DeviceAuthenticationRequest", null, null);
            Assert.True(Game.RunUntil(() => Game.Scene == Scenes.MainMenu));
        }

        [Fact]
        public void AGameVersionAbove105ShowsTheUpdateWindowAndStops()
        {
            // 1.06 is just over the 1.05 limit; the next test checks the boundary itself.
            Game.Boot(Auth(json => json["scriptData"]["GameVersion"] = 1.06));
            Engine.Run(10);
            Assert.Contains("ServerLogin/UpdateGame/UpdateWindow", Engine.Show());
            Assert.Equal(0, Count("AccountDetailsRequest"));
            Assert.Equal(Scenes.Boot, Game.Scene);
            Engine.Run(0.5f);
            Game.Tap("UpdateGame.GoToStore");
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void VersionExactly105PassesTheGate()
        {
            Game.ToMainMenu(Auth(json => json["scriptData"]["GameVersion"] = 1.05));
            Assert.DoesNotContain("UpdateWindow", Engine.Show());
        }

        [Fact]
        public void The60thFailedAttemptShowsNoConnectionInTheStoredLanguageAndAConnectionHidesIt()
        {
            // Localization 1 picks Arabic, as the Arabic text and logo checked in these tests
            // show.
            Game.Boot(() => { StandInServer.Offline = true; PlayerPrefs.SetInt("Localization", 1); });
            // The two runs bracket the moment the window must appear: not by 58.5 seconds, but by
            // 59.5.
            Engine.Run(58.5f);
            Assert.DoesNotContain("NoConnectionWindow", Engine.Show());
            Engine.Run(1);
            Assert.Contains("NoConnectionWindow/descriptionText text=\"" + ArabicFixer.Fix("يرجى الانتظار، نحاول استعادة الاتصال!") + "\"", Engine.Show());
            // While offline no auth request is recorded, and after reconnecting exactly one is.
            Assert.Equal(0, Count("DeviceAuthenticationRequest"));
            StandInServer.Offline = false;
            Engine.Run(1.5f);
            Assert.DoesNotContain("NoConnectionWindow", Engine.Show());
            Assert.Equal(1, Count("DeviceAuthenticationRequest"));
        }

        [Fact]
        public void TheStoredLanguagePicksTheLogoAndTheTexts()
        {
            Game.Boot(() => PlayerPrefs.SetInt("Localization", 1));
            // One step is enough to see the loading window before the boot moves on.
            Engine.Step();
            string boot = Engine.Show();
            Assert.Contains("LoadingWindow/arabicLogo", boot);
            Assert.DoesNotContain("LoadingWindow/englishLogo", boot);
            Assert.True(Game.RunUntil(() => Game.Scene == Scenes.MainMenu));
            Assert.Equal("لعب سريع", TextData.Instance.GetText(TextKeys.MM2));
            // The English texts stay loaded even when Arabic is chosen.
            Assert.False(string.IsNullOrEmpty(LanguageManager.instance.EnglishLocalization));
        }
    }
}
