/*
 * Tests a new player's first run through character creation. Each test clears the player
 * singletons with CustomizeTests.NewRun, boots with a login reply that lacks displayName, and
 * steps the game until CreateCharacters. It then acts through Game.Tap and Engine.Press, and
 * checks three things: the scene text from Engine.Show, the requests StandInServer records, and
 * the PlayerData and PlayerCustomizationData singletons. Canned replies set with
 * StandInServer.Reply stand in for a server that refuses a change or fails a save. The language
 * picker must be closed before any tap on the character screen, which is why ToCreateCharacters
 * goes through ToLanguagePicker.
 */
using System.Collections.Generic;
using ArabicSupport;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.Player;
using UnityEngine.StandIn;
using Xunit;
using StandInServer = GameSparks.StandIn.Server;

namespace Tarneeb.Tests
{
    /// <summary>Job 5: a new player makes a character in CreateCharacters.</summary>
    public class CharacterTests
    {
        /// <summary>A new player's first run: CreateCharacters opens on the language picker.</summary>
        private static void ToLanguagePicker()
        {
            // NewRun comes before Boot so that a player built by an earlier test does not carry
            // into this run.
            CustomizeTests.NewRun();
            // The only change from a normal boot is that the login reply loses its displayName;
            // the test then expects the CreateCharacters scene.
            Game.Boot(StartTests.Auth(json => json.Remove("displayName")));
            Assert.True(Game.RunUntil(() => Game.Scene == Scenes.CreateCharacters));
            // Gives the language picker half a second of game time before any press or tap reaches
            // it.
            Engine.Run(0.5f);
        }

        private static void ToCreateCharacters()
        {
            ToLanguagePicker();
            Game.Tap("ChooseLanguage.Done");
            Engine.Run(0.5f);
        }

        [Fact]
        public void TheFirstRunLanguagePickerComesBeforeTheCharacterScreen()
        {
            ToLanguagePicker();
            // While the picker is open, the character screen must not be in the scene dump at all.
            Assert.DoesNotContain("CharacterScreen", Engine.Show());
            Assert.True(Engine.Press("ChooseLanguage/AR"));
            Engine.Run(0.5f);
            Assert.True(Engine.Press("ChooseLanguage/Done"));
            Engine.Run(0.5f);
            // After AR is chosen, the buy label is Arabic text passed through ArabicFixer.Fix, so
            // the expected string is built the same way.
            Assert.Contains("CharacterScreen/CustomizePanel/Content/ManItem(Clone)/BlockText text=\"" + ArabicFixer.Fix("شراء ") + "\"", Engine.Show());
            Assert.DoesNotContain("ChooseLanguage", Engine.Show());
            Assert.Equal(LanguagesEnums.AR, LanguageManager.instance.CurrentLanguage);
        }

        private static int Count(string text)
        {
            // Counts every recorded request that contains the text, over the whole run of the
            // test, so later counts include earlier requests.
            return StandInServer.Sent.FindAll(s => s.Contains(text)).Count;
        }

        [Fact]
        public void ANewPlayerChoosesSexOutfitAndNameThenEntersTheMenu()
        {
            ToCreateCharacters();
            Game.Tap("SelectSex.ChangeSex", "0");
            // Pins the exact request text sent for sex 0, including its Value field.
            Assert.Equal("LogEventRequest {\"eventKey\":\"ChangePlayerData\",\"Key\":\"Sex\",\"Value\":\"\"}", Game.LastSent("ChangePlayerData"));
            Engine.Run(0.5f);
            Assert.Equal(0, PlayerData.Instance.GetSex());
            Game.Tap("CreateCharacters.SartRandom");
            Engine.Run(0.5f);
            Assert.True(Engine.Press("Tops"));
            // One Step lets the Tops list build before its item is tapped.
            Engine.Step();
            Game.Tap("CustomizationItem.ClikedMe");
            // The woman model wears T1, which matches the sex 0 chosen above.
            Assert.Contains("Char/Woman/T1(Clone)", Engine.Show());
            Game.Tap("EnterNickname.EnterText", "Nour");
            Game.Tap("CreateCharacters.PressDone");
            Assert.Equal("LogEventRequest {\"eventKey\":\"ChangePlayerData\",\"Key\":\"Nickname\",\"Value\":\"Nour\"}", Game.LastSent("Nickname"));
            Assert.True(Game.RunUntil(() => Game.Scene == Scenes.MainMenu, 3));
            // The customization saved on the way to the menu must list "2T1".
            Assert.Contains("\"2T1\"", Game.LastSent("ChangePlayerCustomizationData"));
            Assert.Equal("Nour", PlayerData.Instance.GetName());
            Assert.Equal(Top.T1, PlayerCustomizationData.Instance.GetSelectedTop());
            Engine.Run(0.5f);
            Assert.Contains("Character/Woman/T1(Clone)", Engine.Show());
        }

        [Fact]
        public void RandomRollsReachTheLastBodyColour()
        {
            ToCreateCharacters();
            var colours = new HashSet<BodyColors>();
            // Thirty rolls are taken, and the test needs BC6 to come up at least once, so it fails
            // if the random roll can never reach the last colour.
            for (int i = 0; i < 30; i++)
            {
                Game.Tap("CreateCharacters.SartRandom");
                Engine.Run(0.5f);
                colours.Add(PlayerCustomizationData.Instance.GetCurrentBodyColors());
            }
            Assert.Contains(BodyColors.BC6, colours);
        }

        [Fact]
        public void AnEmptyNameIsRefusedBeforeAnythingIsSent()
        {
            ToCreateCharacters();
            Game.Tap("CreateCharacters.PressDone");
            Engine.Run(1);
            // The sum is 0 only if neither the nickname nor the outfit was sent.
            Assert.Equal(0, Count("Nickname") + Count("ChangePlayerCustomizationData"));
            Game.Tap("EnterNickname.EnterText", "Nour");
            Game.Tap("CreateCharacters.PressDone");
            Assert.True(Game.RunUntil(() => Game.Scene == Scenes.MainMenu, 3));
        }

        [Fact]
        public void ARefusedSexChangeKeepsTheSexAndTheScreenGoesOn()
        {
            ToCreateCharacters();
            // Every Sex change now answers ChangeStatus false. Both SartRandom and the tap are
            // expected to send a Sex request, which gives the count of 2 below.
            StandInServer.Reply("LogEventRequest", "ChangePlayerData.Sex", "{\"scriptData\":{\"ChangeStatus\":false}}");
            Game.Tap("CreateCharacters.SartRandom");
            Engine.Run(0.5f);
            Game.Tap("SelectSex.ChangeSex", "0");
            Engine.Run(0.5f);
            Assert.Equal(2, Count("\"Key\":\"Sex\""));
            Game.Tap("EnterNickname.EnterText", "Nour");
            Game.Tap("CreateCharacters.PressDone");
            Assert.True(Game.RunUntil(() => Game.Scene == Scenes.MainMenu, 3));
            // The sex stays 1 although the tap asked for 0, because the server refused the change.
            Assert.Equal(1, PlayerData.Instance.GetSex());
        }

        [Fact]
        public void ARefusedNameOrAFailedSaveKeepsThePlayerHereToTryAgain()
        {
            ToCreateCharacters();
            // This reply covers every ChangePlayerData event, so the nickname is refused; the
            // outfit is then never sent and the name is not stored.
            StandInServer.Reply("LogEventRequest", "ChangePlayerData", "{\"scriptData\":{\"ChangeStatus\":false}}");
            Game.Tap("EnterNickname.EnterText", "Nour");
            Game.Tap("CreateCharacters.PressDone");
            Engine.Run(1);
            Assert.Equal(0, Count("ChangePlayerCustomizationData"));
            Assert.NotEqual("Nour", PlayerData.Instance.GetName());
            // Passing null drops the canned refusal, so the next PressDone gets the nickname
            // through; the outfit save is then made to fail.
            StandInServer.Reply("LogEventRequest", "ChangePlayerData", null);
            StandInServer.Reply("LogEventRequest", "ChangePlayerCustomizationData", "{\"error\":{\"save\":\"failed\"}}");
            Game.Tap("CreateCharacters.PressDone");
            Engine.Run(1);
            // Exactly one outfit request went out, and the failed save keeps the player on
            // CreateCharacters.
            Assert.Equal(1, Count("ChangePlayerCustomizationData"));
            Assert.Equal(Scenes.CreateCharacters, Game.Scene);
            // With both canned replies cleared, the third PressDone reaches the main menu.
            StandInServer.Reply("LogEventRequest", "ChangePlayerCustomizationData", null);
            Game.Tap("CreateCharacters.PressDone");
            Assert.True(Game.RunUntil(() => Game.Scene == Scenes.MainMenu, 3));
        }
    }
}
