/*
 * Checks shop purchases, free-coin videos, the daily reward window, booster and power-up videos,
 * the match banner and the interstitial after a match. Each test begins in ToMenu, which calls
 * CustomizeTests.NewRun, reaches the menu with an optional setup that primes StandInServer
 * replies, waits for the login notice and closes it, then opens a page. Results are read from coin
 * and gem balances in PlayerData, PlayerPrefs counters, requests recorded by the server and the
 * Engine.Show scene text. Ad traffic is seen by capturing Console output and looking for the
 * "Fyber> Request" lines, and Billing.PayNext marks the next store purchase as paid.
 */
using System;
using System.IO;
using System.Linq;
using Tarneeb.Ads;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.MainMenu;
using Tarneeb.Player;
using UnityEngine;
using UnityEngine.Purchasing.StandIn;
using UnityEngine.SceneManagement;
using UnityEngine.StandIn;
using Xunit;
using StandInServer = GameSparks.StandIn.Server;

namespace Tarneeb.Tests
{
    /// <summary>Jobs 21, 24, 25, 26: shop purchases, the daily reward, rewarded videos, interstitials and the banner.</summary>
    public class ShopTests
    {
        /// <summary>
        /// Strips carriage returns so expected texts can end a node with "\n" whatever the
        /// platform's line ending.
        /// </summary>
        private static string Shown { get { return Engine.Show().Replace("\r", ""); } }

        private static int Coins { get { return PlayerData.Instance.GetSoftCurrency(); } }

        private static void Press(string button)
        {
            Assert.True(Engine.Press(button), "no active button " + button);
            Engine.Step();
        }

        /// <summary>The menu with the login's achievement notice closed, on the page asked for.</summary>
        private static void ToMenu(string page = "MainMenu", Action setup = null)
        {
            // Runs before the menu is reached, so the 2500-coin and 40-gem starting balances the
            // asserts use hold in every test.
            CustomizeTests.NewRun();
            Game.ToMainMenu(setup);
            // The trailing "\n" matches the notice node itself, not one of its child paths such as
            // OkNoClose/Button2; the wait is bounded at 3.
            Assert.True(Game.RunUntil(() => Shown.Contains("Notifications/OkNoClose\n"), 3));
            Press("OkNoClose/Button2");
            Game.Tap("MainMenuController.ButtonOpenPage", page);
        }

        /// <summary>The daily reward window after the server's answer (it opens by itself only on the first menu of a run).</summary>
        private static void OpenDailyReward(string reply)
        {
            ToMenu("MainMenu", () => StandInServer.Reply("LogEventRequest", "IsAvailableDailyReward", reply));
            // The window opens by itself only on the first menu of a run; otherwise it is opened
            // by its window name, spelled DayliReward.
            if (Engine.Find<DailyRewardWindow>() == null) { Game.Tap("MainMenuController.ButtonOpenWindow", "DayliReward"); }
            Assert.True(Game.RunUntil(() => Engine.Find<DailyRewardWindow>() != null, 3));
        }

        private static string Captured(Action run)
        {
            var was = Console.Out;
            var text = new StringWriter();
            Console.SetOut(text);
            // The finally restores Console.Out even when run throws, so a failing test does not
            // swallow the output of later ones.
            try { run(); } finally { Console.SetOut(was); }
            return text.ToString();
        }

        [Fact]
        public void AnUnpaidPurchaseCreditsNothing()
        {
            ToMenu("Shop");
            Assert.Contains("Shop/Packs/coin_pack_small/Price text=\"Buy 0.99$\"", Shown);
            // With no PayNext the purchase is not paid, so no verification request goes out and
            // the balance stays 2500.
            Press("coin_pack_small");
            Engine.Run(2);
            Assert.Null(Game.LastSent("GooglePlayBuyGoodsRequest"));
            Assert.Equal(2500, Coins);
        }

        [Fact]
        public void APaidPurchaseIsCheckedByTheServerAndCreditsItsReply()
        {
            ToMenu("Shop");
            Billing.PayNext();
            Press("diamond_pack_small");
            // 2500 + 1200 = 3700, the amount the reward animation shows below.
            Assert.True(Game.RunUntil(() => Coins == 3700, 3));
            // The store receipt's signature is forwarded to the server for checking.
            Assert.Contains("\"signature\":\"standin-signature\"", Game.LastSent("GooglePlayBuyGoodsRequest"));
            Assert.Contains("diamond_pack_small", Game.LastSent("GooglePlayBuyGoodsRequest"));
            Assert.Contains("AnimController/amount text=\"+1200\"", Shown);
        }

        [Fact]
        public void APurchaseTheServerRefusesCreditsNothing()
        {
            ToMenu("Shop", () => StandInServer.Reply("GooglePlayBuyGoodsRequest", null, "{\"error\":{\"verify\":\"invalid\"}}"));
            Billing.PayNext();
            Press("coin_pack_small");
            // Waits until the request is sent, then runs two more frames so the refusal is handled
            // before the balance is checked.
            Assert.True(Game.RunUntil(() => Game.LastSent("GooglePlayBuyGoodsRequest") != null, 3));
            Engine.Run(2);
            Assert.Equal(2500, Coins);
        }

        [Fact]
        public void ThreeFreeCoinVideosADayThenTheNotice()
        {
            ToMenu("Shop");
            // Each video adds 125: 2625, 2750, then 2875 after the third.
            for (int i = 1; i <= 3; i++)
            {
                Game.Tap("Shop.ShowRewardedVideoInShop");
                Assert.True(Game.RunUntil(() => Coins == 2500 + 125 * i, 3));
            }
            Assert.Contains("AnimController/amount text=\"+125\"", Shown);
            // The fourth tap is captured to prove no ad is even requested once the daily limit of
            // three is used.
            string log = Captured(() => Game.Tap("Shop.ShowRewardedVideoInShop"));
            Engine.Run(2);
            Assert.DoesNotContain("Fyber> Request", log);
            Assert.Equal(2875, Coins);
            Assert.Equal(3, PlayerPrefs.GetInt("FreeCoinsCount"));
            Assert.Contains("OkNoClose/_title text=\"" + TextData.Instance.GetText(TextKeys.NotW2) + "\"", Shown);
            // The mask shown during a video request must not be left over beside the limit notice.
            Assert.DoesNotContain("Notifications/Mask", Shown);
        }

        [Fact]
        public void ANewDayAllowsFreeCoinsAgain()
        {
            ToMenu("Shop");
            // A date of yesterday with the counter already at 3 makes the first video of the day
            // reset the count, so it ends at 1 and the balance at 2625.
            PlayerPrefs.SetString("lastFreeCoinsDate", DateTime.Today.AddDays(-1).ToString());
            PlayerPrefs.SetInt("FreeCoinsCount", 3);
            Game.Tap("Shop.ShowRewardedVideoInShop");
            Assert.True(Game.RunUntil(() => Coins == 2625, 3));
            Assert.Equal(1, PlayerPrefs.GetInt("FreeCoinsCount"));
        }

        [Fact]
        public void TheDailyRewardLightsTheDayAndClaimingCreditsIt()
        {
            // daysInARow 3 with isreward 1: day 3 is lit with BG16, today's reward is 300 coins
            // and day 4 stays locked.
            OpenDailyReward("{\"scriptData\":{\"daysInARow\":3,\"isreward\":1}}");
            Assert.Contains("DayliReward/ScrollableArea/Day3/BG sprite=BG16", Shown);
            Assert.Contains("DayliReward/CoinsToday text=\"300\"", Shown);
            Assert.Contains("Day4/lockClaimed", Shown);
            Press("ClaimButton");
            Assert.Contains("\"SoftCount\":\"300\",\"HardCount\":\"1\"", Game.LastSent("AddDailyReward"));
            // 2500 + 300 = 2800 coins, and the single gem takes 40 to 41.
            Assert.True(Game.RunUntil(() => Coins == 2800, 3));
            Assert.Equal(41, PlayerData.Instance.GetHardCurrency());
        }

        [Fact]
        public void TheLastDayAddsTheGiftAndAClaimedDaySendsNothing()
        {
            OpenDailyReward("{\"scriptData\":{\"daysInARow\":7,\"isreward\":1}}");
            Press("ClaimButton");
            // Day 7 sends 1000 coins and 8 gems.
            Assert.Contains("\"SoftCount\":\"1000\",\"HardCount\":\"8\"", Game.LastSent("AddDailyReward"));

            // isreward 0 means today is already claimed: no claim button, and the bar reads 2/7
            // with daysInARow 3.
            OpenDailyReward("{\"scriptData\":{\"daysInARow\":3,\"isreward\":0}}");
            Assert.DoesNotContain("ClaimButton", Shown);
            Assert.Contains("DayliReward/bartext text=\"2/7\"", Shown);
            Game.Tap("MainMenuController.CloseWindow");
            Engine.Run(1);
            // Null though the first claim sent one, so the second ToMenu starts the request record
            // afresh and closing the claimed window sends nothing.
            Assert.Null(Game.LastSent("AddDailyReward"));
        }

        [Fact]
        public void TheBoosterVideoGivesABoosterOfTheRoll()
        {
            ToMenu();
            // A null callback is allowed; the result shows only as the booster stored in
            // PlayerData.
            AdsController.instance.RequestRewardedVideo(VideoAdsType.FreeBoost, null);
            Assert.True(Game.RunUntil(() => PlayerData.Instance.GetBooster() != Boosters.None, 3));
            var booster = PlayerData.Instance.GetBooster();
            // The reward is one of three boosters, and the same id is reported to the server.
            Assert.Contains(booster, new[] { Boosters.BE1, Boosters.BC1, Boosters.BA1 });
            Assert.Contains("\"BoosterId\":\"" + booster + "\"", Game.LastSent("RewardNewBoosterData"));
            // A non-empty FreeBoostTime shows the video's use was recorded.
            Assert.NotEqual("", PlayerPrefs.GetString("FreeBoostTime"));
        }

        [Fact]
        public void AVideoRequestThatFailsHidesTheMaskAndAnswersNo()
        {
            ToMenu("Shop");
            // Reset in the finally so the other tests run online even if an assert fails here.
            FyberPlugin.StandIn.Network.Offline = true;
            try
            {
                int result = -1;
                AdsController.instance.RequestRewardedVideo(VideoAdsType.FreeCoins, r => result = r, 125);
                // The mask covers the screen while the request is pending.
                Assert.Contains("Notifications/Mask", Shown);
                // A failed request answers 0 through the callback, hides the mask and credits
                // nothing.
                Assert.True(Game.RunUntil(() => result == 0, 3));
                Assert.DoesNotContain("Notifications/Mask", Shown);
                Assert.Equal(2500, Coins);
            }
            finally { FyberPlugin.StandIn.Network.Offline = false; }
        }

        /// <summary>Into a quick-play match: the banner moves the table's pause button down.</summary>
        private static void ToMatch()
        {
            Game.Tap("QuickPlayTable.StartFindTable");
            Engine.Run(1);
            // The pushed ChallengeStartedMessage starts the match; the wait of 5 covers the scene
            // switch.
            StandInServer.Push("ChallengeStartedMessage", "ChallengeStartedMessage.json");
            Assert.True(Game.RunUntil(() => Game.Scene == Scenes.ActivePhase, 5));
            Engine.Run(1);
        }

        [Fact]
        public void TheBannerShowsInAMatchAndAVideoThereGivesAPowerUpBackInTheMenu()
        {
            ToMenu("QuickPlay");
            ToMatch();
            // The pause button sits at y -1.8, to 3 decimal places, once the banner shows.
            Assert.Equal(-1.8f, GameObject.Find("Pause-Button").transform.position.y, 3);
            // PW0 and PW1 are summed because the reward may be either one.
            int before = PlayersPowerUpData.Instance.GetPowerUPCount(PowerUp.PW0) + PlayersPowerUpData.Instance.GetPowerUPCount(PowerUp.PW1);
            int result = -1;
            AdsController.instance.RequestRewardedVideo(VideoAdsType.FreePowerups, r => result = r);
            Assert.True(Game.RunUntil(() => result == 1, 3));
            // The power-up earned in the match is only reported and credited after returning to
            // the menu.
            SceneManager.LoadScene(Scenes.MainMenu);
            Assert.True(Game.RunUntil(() => Game.LastSent("RewardPowerUp") != null, 3));
            Engine.Run(1);
            Assert.Equal(before + 1, PlayersPowerUpData.Instance.GetPowerUPCount(PowerUp.PW0) + PlayersPowerUpData.Instance.GetPowerUPCount(PowerUp.PW1));
        }

        [Theory]
        [InlineData(1, true)]
        [InlineData(0, false)]
        public void AdsConfigDecidesTheInterstitialAfterAMatch(int showInterstitial, bool shown)
        {
            // showInterstitial is the only field the two cases change; payer and nonPayer are both
            // 1.
            ToMenu("QuickPlay", () => StandInServer.Reply("LogEventRequest", "adsConfig",
                "{\"scriptData\":{\"adsConfig\":{\"showInterstitial\":" + showInterstitial + ",\"payer\":1,\"nonPayer\":1}}}"));
            // The adsConfig request may come late in the menu, hence the longer wait of 15.
            Assert.True(Game.RunUntil(() => Game.LastSent("adsConfig") != null, 15));
            ToMatch();
            string log = Captured(() => { SceneManager.LoadScene(Scenes.MainMenu); Engine.Run(1); });
            // The interstitial request appears in the log after leaving the match only when
            // showInterstitial is 1.
            Assert.Equal(shown, log.Contains("Fyber> Request INTERSTITIAL"));
        }
    }
}
