/*
 * Drives the main menu through the Engine and Game helpers to check the profile window: stats,
 * balance and country, refused country changes, the nickname editor, and avatar upload, caching,
 * download and default pictures. Every test starts with OpenProfile, which passes its optional
 * setup to Game.ToMainMenu so StandInServer replies and avatar files are arranged before the menu
 * loads. Assertions read the scene as text from Engine.Show and outgoing requests through
 * Game.LastSent and Game.SentSince. The avatar tests share the file at Cached, so they delete it
 * before use to keep each run independent.
 */
using System.IO;
using Tarneeb.Data;
using Tarneeb.Enums;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using StandInServer = GameSparks.StandIn.Server;

namespace Tarneeb.Tests
{
    /// <summary>Jobs 34-35: the profile window, the country and the profile picture.</summary>
    public class ProfileTests
    {
        /// <summary>
        /// The player's own id, which also names the cached avatar file and the picture requested
        /// in the refusal test.
        /// </summary>
        private const string Me = "5c9a3f1e2b7d4a0012e4b101";

        /// <summary>
        /// Recomputed on each read as persistentDataPath/avatars/&lt;id&gt;.png, so every test
        /// checks and deletes the same file that the game writes.
        /// </summary>
        private static string Cached { get { return Path.Combine(Application.persistentDataPath, "avatars", Me + ".png"); } }

        /// <summary>
        /// Plain substring match over the whole scene dump, so expected texts include the closing
        /// quote to stop a value matching a longer one that starts the same way.
        /// </summary>
        private static bool Shows(string text) { return Engine.Show().Contains(text); }

        /// <summary>
        /// Asserts first, so a missing or inactive button fails here with its name, not at a later
        /// unrelated assert; the single Step lets the click handler run.
        /// </summary>
        private static void Press(string name)
        {
            Assert.True(Engine.Press(name), "no active button " + name);
            Engine.Step();
        }

        private static void OpenProfile(System.Action setup = null)
        {
            // The setup runs as part of reaching the menu, which is how tests prime server replies
            // or clear files before the profile data loads.
            Game.ToMainMenu(setup);
            Engine.Run(1);
            // Answers the notice the menu opens with; the result is not asserted, unlike Press.
            Engine.Press("Button2");
            Game.Tap("MainMenuController.ButtonOpenWindow", "Profile");
            Engine.Run(1);
        }

        [Fact]
        public void Profile_ShowsStatsAndChangesCountry()
        {
            OpenProfile();
            // The nickname shows upper-cased here, as it does after a rename in the next test.
            Assert.True(Shows("Profile/Name text=\"SAMI\"") && Shows("Profile/Win text=\"56%\"") && Shows("Profile/Games text=\"25\""));
            Assert.True(Shows("Profile/FriendsAll text=\"2\"") && Shows("Profile/Flag sprite=SA") && Shows("PlayTime text=\""));
            // A balance change while the window is open must reach the label without reopening it;
            // 45 means the starting balance is 40.
            PlayerData.Instance.ChangeHardCurrency(5);
            Assert.True(Shows("Profile/HardCurrency text=\"45\""));
            Game.Tap("ShowCountry.StartSelectCountry");
            // The first country item picks DZ, as the request and flag asserts below show.
            Game.Tap("SelectCountryItem.PressButton");
            Engine.Run(1);
            Assert.NotNull(Game.LastSent("\"eventKey\":\"ChangePlayerData\",\"Key\":\"Country\",\"Value\":\"DZ\""));
            Assert.True(Shows("Profile/Flag sprite=DZ") && Shows("CountryName text=\"Algeria\""));
            // An accepted change closes the country selector; the refusal test expects it to stay
            // open.
            Assert.False(Shows("SelectCountry"));
        }

        [Fact]
        public void Profile_ChangeNameSendsTheTypedNameAndClosesWhenTaken()
        {
            OpenProfile();
            Press("ChangeNameButton");
            Assert.True(Shows("Profile/ChangeNameWindow/Done"));
            // Marks the request count so the next assert covers only what the empty Done press
            // sends.
            int sent = StandInServer.Sent.Count;
            Press("ChangeNameWindow/Done");
            Engine.Run(1);
            // Done with no typed name sends no request.
            Assert.Empty(Game.SentSince(sent));
            Game.Tap("EnterNickname.EnterText", "Nour");
            Press("ChangeNameWindow/Done");
            Engine.Run(1);
            // Compared as the whole request line, so the event key, field name and typed value all
            // have to match exactly.
            Assert.Equal("LogEventRequest {\"eventKey\":\"ChangePlayerData\",\"Key\":\"Nickname\",\"Value\":\"Nour\"}", Game.LastSent("Nickname"));
            Assert.True(Shows("Profile/Name text=\"NOUR\""));
            // The name window closes once the change goes through.
            Assert.False(Shows("ChangeNameWindow"));
        }

        [Theory]
        [InlineData("{\"scriptData\":{\"ChangeStatus\":false}}")]
        [InlineData("{\"scriptData\":{}}")]
        public void Profile_RefusedCountryKeepsTheOldAndTheFlagsAnswerAgain(string refusal)
        {
            // Both inline replies count as refusals: ChangeStatus false and a scriptData with no
            // ChangeStatus at all.
            OpenProfile(() => StandInServer.Reply("LogEventRequest", "ChangePlayerData.Country", refusal));
            Game.Tap("ShowCountry.StartSelectCountry");
            Game.Tap("SelectCountryItem.PressButton");
            Engine.Run(1);
            // The refused change leaves the stored country at SA and the selector open.
            Assert.Equal(Country.SA, PlayerData.Instance.GetCountry());
            Assert.True(Shows("SelectCountry"));
            // Null replaces the refusal; the test then expects the same item tap to succeed, which
            // shows the list still answers after a refusal.
            StandInServer.Reply("LogEventRequest", "ChangePlayerData.Country", null);
            Game.Tap("SelectCountryItem.PressButton");
            Engine.Run(1);
            Assert.Equal(Country.DZ, PlayerData.Instance.GetCountry());
        }

        [Fact]
        public void Avatar_UploadStoresIdAndShowsTheCachedPicture()
        {
            // Removing the cache first means the file checked below can only come from this
            // upload.
            OpenProfile(() => { if (File.Exists(Cached)) { File.Delete(Cached); } });
            Press("Change-Avatar-Button");
            Engine.Run(1);
            // The avatar button first asks the server for an upload URL.
            Assert.NotNull(Game.LastSent("GetUploadUrlRequest"));
            StandInServer.Push("UploadCompleteMessage", "UploadCompleteMessage.json");
            // One step is enough for the pushed upload message to store the id and write the
            // cache.
            Engine.Step();
            Assert.Equal("5ca0b7e4c1f2a30011d0b001", PlayerData.Instance.GetAvatarUploadID());
            Assert.True(File.Exists(Cached));
            Assert.True(Shows("Profile/avatar/avatarSprite sprite=avatar"));

            // Not cached any more: the picture comes back from the file storage through DownloadManager.
            long size = new FileInfo(Cached).Length;
            File.Delete(Cached);
            Game.Tap("MainMenuController.CloseWindow");
            // Reopening the window with no cached file makes the game fetch the picture by its
            // upload id.
            Game.Tap("MainMenuController.ButtonOpenWindow", "Profile");
            Assert.True(Game.RunUntil(() => File.Exists(Cached)), "the picture was not downloaded");
            Assert.NotNull(Game.LastSent("\"uploadId\":\"5ca0b7e4c1f2a30011d0b001\""));
            Assert.Equal(size, new FileInfo(Cached).Length);
        }

        [Fact]
        public void Avatar_AMissingStoredPictureIsNotCached()
        {
            OpenProfile(() =>
            {
                if (File.Exists(Cached)) { File.Delete(Cached); }
                string json = File.ReadAllText(Path.Combine(StandInServer.RepliesFolder, "AccountDetailsRequest.json"));
                StandInServer.Reply("AccountDetailsRequest", null, json.Replace("\"Purchases\": 0,", "\"Purchases\": 0, \"ProfilePic\": \"5ca0b7e4c1f2a30011d0b001\","));
                // Points the picture download at a file name marked -missing, for the case where
                // the stored picture cannot be fetched.
                StandInServer.Reply("GetUploadedRequest", null, "{\"url\":\"https://uploads.gamesparks.net/avatars/" + Me + "-missing.png\"}");
            });
            Assert.NotNull(Game.LastSent("\"uploadId\":\"5ca0b7e4c1f2a30011d0b001\""));
            // The picture is still requested, but no file is written when the download gives
            // nothing.
            Assert.False(File.Exists(Cached));
        }

        [Fact]
        public void Avatar_DefaultsForFriendsWithoutPictureAndStrangers()
        {
            // A friend's avatar cache path, built the same way as Cached.
            string karim = Path.Combine(Application.persistentDataPath, "avatars", "5c9a3f1e2b7d4a0012e4b102.png");
            File.Delete(karim);
            OpenProfile();
            Game.Tap("MainMenuController.ButtonOpenWindow", "Mail");
            Engine.Run(1);
            // Gift senders with no picture get a default sprite chosen by sex, male and female
            // both present.
            Assert.True(Shows("avatarSprite sprite=ProfileMale") && Shows("avatarSprite sprite=ProfileFemale"));
            Press("InboxTab");
            Engine.Run(1);
            // Inbox entries without a picture use ProfileIcon, not the sex-based defaults.
            Assert.True(Shows("Inbox/Content/Gift(Clone)/avatar/avatarSprite sprite=ProfileIcon"));

            // A friend's cached picture is shown though the player has none of their own.
            Directory.CreateDirectory(Path.GetDirectoryName(karim));
            // Writes a small real PNG so the friend has a cached picture while the player has
            // none.
            File.WriteAllBytes(karim, new Texture2D(4, 4).EncodeToPNG());
            Press("GiftsTab");
            // Switching tabs rebuilds the list, which is when the cache is read.
            Engine.Run(1);
            // Deleted before the assert: the sprite has already been loaded, so the check still
            // holds and the next run starts clean.
            File.Delete(karim);
            Assert.True(Shows("Gifts/Content/Gift(Clone)/avatar/avatarSprite sprite=avatar") && Shows("avatarSprite sprite=ProfileFemale"));
        }
    }
}
