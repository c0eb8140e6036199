/*
 * Tests the customize and background pages. Each test runs NewRun, boots into the main menu with
 * an optional setup that installs canned replies, and waits for the login notice, which it closes.
 * It then opens a page with ButtonOpenPage. From there it presses buttons and checks the scene
 * text, the coins and gems in PlayerData, and the last recorded request of a kind. Account makes a
 * setup from the stored AccountDetailsRequest.json with one text swap, so a test can start with
 * fewer coins or gems or another tutorial or booster state. The stored account starts at 2500
 * coins and 40 gems, as the theory rows and the sums below show.
 */
using System;
using System.IO;
using System.Reflection;
using Tarneeb.MainMenu;
using Tarneeb.Data;
using Tarneeb.Enums;
using UnityEngine.StandIn;
using Xunit;
using StandInServer = GameSparks.StandIn.Server;

namespace Tarneeb.Tests
{
    /// <summary>Jobs 22, 23, 38: customize and buy items, boosters, backgrounds and a friend's outfit.</summary>
    public class CustomizeTests
    {
        /// <summary>
        /// Carriage returns are dropped so expectations can use "\n" line ends whatever the
        /// platform's line endings.
        /// </summary>
        private static string Shown { get { return Engine.Show().Replace("\r", ""); } }

        private static int Coins { get { return PlayerData.Instance.GetSoftCurrency(); } }

        private static int Gems { get { return PlayerData.Instance.GetHardCurrency(); } }

        private static void Press(params string[] buttons)
        {
            foreach (string button in buttons)
            {
                // Each press must hit an active button, and one Step follows so the screen reacts
                // before the next button is looked up.
                Assert.True(Engine.Press(button), "no active button " + button);
                Engine.Step();
            }
        }

        /// <summary>The stored account with some text replaced (coins, tutorial state, booster).</summary>
        private static Action Account(string from, string to)
        {
            // The file is read once, when Account is called; the returned action puts the edited
            // text in place as the account reply every time it runs.
            string json = File.ReadAllText(Path.Combine(StandInServer.RepliesFolder, "AccountDetailsRequest.json"));
            // The action can run before boot as ToPage's setup, or in the middle of a test, as in
            // ALockedBackgroundIsBought.
            return () => StandInServer.Reply("AccountDetailsRequest", null, json.Replace(from, to));
        }

        /// <summary>As on a new run of the app: the player's data singletons, which Game.Boot keeps, are made again,
        /// and no match was left for.</summary>
        internal static void NewRun()
        {
            foreach (var type in new[] { typeof(PlayerData), typeof(PlayerCustomizationData) })
            {
                // Both types must have a private static field named instance; if either does not,
                // GetField returns null and this line throws.
                type.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
            // Clears the static _leftForTable flag so the menu does not behave as if a match had
            // just been left.
            typeof(MainMenuController).GetField("_leftForTable", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            // Block is static, so without this reset it would carry over between tests.
            CustomizationItem.Block = false;
        }

        /// <summary>The menu with the login's notices closed, on the page asked for.</summary>
        private static void ToPage(string page, Action setup = null)
        {
            NewRun();
            Game.ToMainMenu(setup);
            // The "\n" after OkNoClose makes the match hit the notice object's own line and not
            // the lines of its children.
            Assert.True(Game.RunUntil(() => Shown.Contains("Notifications/OkNoClose\n"), 3));
            Press("OkNoClose/Button2");
            Game.Tap("MainMenuController.ButtonOpenPage", page);
            Engine.Run(1);
        }

        [Fact]
        public void TriedOnItemsAreSummedAndBought()
        {
            ToPage("Customize");
            // H3 is shown as buyable before anything is tried on.
            Assert.Contains("Content/H3/BlockText text=\"Buy \"", Shown);
            Press("H3", "Top", "T2");
            Assert.Contains("Content/T2/BG sprite=BG20", Shown);
            // Trying on H3 and T2 together costs 200 coins and 5 gems.
            Assert.Contains("Customize/SoftCurrency text=\"200\"\nCustomize/HardCurrency text=\"5\"", Shown);
            Assert.Contains("SwagPoints text=\"37\"", Shown);
            Game.Tap("Customize.PutOnNewCloting", "Close");
            Assert.Contains("\"NewItems\":[\"0H3\",\"2T2\"]", Game.LastSent("ChangePlayerCustomizationData"));
            // Buying takes exactly the summed price: 2500 - 200 = 2300 coins and 40 - 5 = 35 gems,
            // and the swag total becomes 157.
            Assert.True(Game.RunUntil(() => Coins == 2300, 3));
            Assert.Equal(35, Gems);
            Assert.Equal(157, PlayerData.Instance.GetSwagPoints());
            Engine.Step();
            // Once H3 is owned, its background sprite changes from the one it had before.
            Assert.Contains("Content/H3/BG sprite=BG21", Shown);
        }

        [Fact]
        public void ALockedItemCannotBeTriedOn()
        {
            ToPage("Customize");
            Press("Face", "F3");
            // The locked face shows the cus10 text with 4 filled in, and it adds no gems to the
            // price.
            Assert.Contains("Content/F3/BlockText text=\"" + string.Format(TextData.Instance.GetText(TextKeys.cus10), 4) + "\"", Shown);
            Assert.Contains("Content/F3/BG sprite=BG19", Shown);
            Assert.Contains("Customize/HardCurrency text=\"0\"", Shown);
        }

        [Fact]
        public void HairAndSkinColours()
        {
            ToPage("Customize");
            Game.Tap("CustomizationAnimation.ActivMe", "HairColor");
            Engine.Run(1);
            Game.Tap("CustomizationPanel.NewHairsColor", "HC3");
            Game.Tap("CustomizationPanel.NewBodyColor", "BC3");
            // Choosing the two colours shows a price of 80 coins, and the body colour takes effect
            // at once.
            Assert.Contains("Customize/SoftCurrency text=\"80\"", Shown);
            Assert.Equal(BodyColors.BC3, PlayerCustomizationData.Instance.GetCurrentBodyColors());
            Assert.DoesNotContain("CustomizationPanel/Items", Shown);
        }

        [Theory]
        [InlineData("\"currency1\": 2500", "\"currency1\": 100", "NotW3", "Soft")]
        [InlineData("\"currency2\": 40", "\"currency2\": 2", "NotW5", "Hard")]
        public void TooFewCoinsOrGemsOpenTheNoticeAndItsShopAnswer(string from, string to, string title, string shop)
        {
            ToPage("Customize", Account(from, to));
            Press("H3", "Top", "T2");
            Game.Tap("Customize.PutOnNewCloting", "Close");
            // Nothing is sent when the player cannot pay.
            Assert.Null(Game.LastSent("ChangePlayerCustomizationData"));
            Assert.Contains("OkNoClose/_title text=\"" + TextData.Instance.GetText(Enum.Parse<TextKeys>(title)) + "\"", Shown);
            Press("OkNoClose/Button1");
            Engine.Run(1);
            Assert.Contains("Shop/Packs", Shown);
            // Going to the shop clears the tried-on items.
            Assert.Empty(PlayerCustomizationData.Instance.GetAllNewItems());
            // The shop's scroll position is 1 for coins and 0 for gems, compared to one decimal
            // place.
            Assert.Equal(shop == "Soft" ? 1f : 0f, Engine.Find<tk2dUIScrollableArea>().Value, 1);
        }

        [Theory]
        [InlineData("OkNoClose/Button1", 1)]
        [InlineData("OkNoClose/Button0", 0)]
        public void LeavingWithUnboughtItemsAsksFirst(string answer, int bought)
        {
            ToPage("Customize");
            Press("Top", "T2");
            Game.Tap("MainMenuController.ButtonOpenPage", "MainMenu");
            Assert.Contains("OkNoClose/_title text=\"" + TextData.Instance.GetText(TextKeys.NotW15) + "\"", Shown);
            Press(answer);
            Engine.Run(1);
            // Button1 buys T2 (2500 - 200 = 2300), while Button0 leaves 2500.
            Assert.Equal(2500 - 200 * bought, Coins);
            Assert.Equal(bought == 1, Game.LastSent("ChangePlayerCustomizationData") != null);
            // Either answer still opens the main menu.
            Assert.Contains("MainMenu/ShopButton", Shown);
        }

        [Theory]
        [InlineData("\"Booster\": 0,", 40)]
        [InlineData("\"Booster\": 1,", 35)]
        public void TheFirstBoosterIsFreeThenItIsCharged(string tutorial, int gems)
        {
            // The first row swaps the text for itself, so the booster tutorial stays at 0 and the
            // booster is free (40 gems stay). The second row marks the tutorial done, and the
            // booster costs 5 gems (35 left).
            ToPage("Customize", Account("\"Booster\": 0,", tutorial));
            Press("Boosters", "BC1");
            Assert.Contains("TimeInfo/Time text=\"04:00:00\"", Shown);
            Game.Tap("Customize.PutOnNewCloting", "Stay");
            Assert.Contains("\"BoosterId\":\"BC1\"", Game.LastSent("NewBoosterData"));
            Assert.True(Game.RunUntil(() => PlayerData.Instance.GetBooster() == Boosters.BC1, 3));
            Assert.Equal(gems, Gems);
            Engine.Run(3);
            // Three seconds of game time take the four-hour timer down to 03:59:5x.
            Assert.Matches("TimeInfo/Time text=\"03:59:5\\d\"", Shown);
        }

        [Fact]
        public void ABoosterEndsWhenItsTimeRunsOut()
        {
            // The account starts with BE1 active and a fixed end time. The test waits up to 30
            // seconds of game time for the booster to drop to None and for its end time to clear
            // to 0.
            ToPage("Customize", Account("\"ActiveBooster\": \"None\", \"EndBoosterTime\": 0", "\"ActiveBooster\": \"BE1\", \"EndBoosterTime\": 1750000020000"));
            Assert.Equal(Boosters.BE1, PlayerData.Instance.GetBooster());
            Assert.True(Game.RunUntil(() => PlayerData.Instance.GetBooster() == Boosters.None, 30));
            Assert.Equal(0, PlayerData.Instance.GetBoosterEndTime());
        }

        [Fact]
        public void ALockedBackgroundIsBought()
        {
            ToPage("CustomizeScreenShot");
            // The buy button appears only while a locked background is chosen, and it is gone
            // again after the purchase.
            Assert.DoesNotContain("CustomizeScreenShot/BuyButton", Shown);
            Press("Cafe");
            Assert.Contains("Backgrounds/Cafe/panel sprite=BG20", Shown);
            // Runs in the middle of the test, so the account fetched after the purchase has 30
            // gems, which the top menu then shows.
            Account("\"currency2\": 40", "\"currency2\": 30")();
            Press("BuyButton");
            Assert.Contains("\"BackId\":\"Cafe\"", Game.LastSent("BuyBackgroundScreen"));
            Engine.Run(1);
            Assert.Contains("Backgrounds/Cafe/panel sprite=BG21", Shown);
            Assert.DoesNotContain("Backgrounds/Cafe/Block", Shown);
            Assert.Contains("TopMenu/HardCurrency text=\"30\"", Shown);
            Assert.DoesNotContain("CustomizeScreenShot/BuyButton", Shown);
        }

        [Fact]
        public void ABackgroundTheServerRefusesOpensTheNoticeAndTheShop()
        {
            // BuyBackgroundScreen answers NotEnoughHard, so Qasr stays blocked and the
            // not-enough-gems notice (NotW5) opens.
            ToPage("CustomizeScreenShot", () => StandInServer.Reply("LogEventRequest", "BuyBackgroundScreen", "{\"error\":{\"error\":\"NotEnoughHard\"}}"));
            Press("Qasr", "BuyButton");
            Engine.Run(1);
            Assert.Contains("Backgrounds/Qasr/Block", Shown);
            Assert.Contains("OkNoClose/_title text=\"" + TextData.Instance.GetText(TextKeys.NotW5) + "\"", Shown);
            Press("OkNoClose/Button1");
            Assert.Contains("Shop/Packs", Shown);
        }

        [Fact]
        public void ChoosingAFriendShowsTheFriendsOutfit()
        {
            ToPage("CustomizeScreenShot");
            Press("Karim");
            // Choosing Karim requests the friend's details with his id before his outfit is drawn.
            Assert.Contains("\"FriendId\":\"5c9a3f1e2b7d4a0012e4b102\"", Game.LastSent("FriendDetalis"));
            Engine.Run(1);
            Assert.Contains("Content/Karim/panel sprite=BG21", Shown);
            Assert.Contains("Friends/FriendMan/H3(Clone) sprite=H3", Shown);
            Assert.Contains("Friends/FriendMan/T2(Clone) sprite=T2", Shown);
        }
    }
}
