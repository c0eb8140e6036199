using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.Player;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;
using StandInServer = GameSparks.StandIn.Server;

namespace Tarneeb.Tests
{
    /// <summary>The rules of the shared utilities that the jobs rest on, through the code that uses them.</summary>
    public class CoreTests
    {
        [Fact]
        public void TextsSkipKeysThatNameNoTextKey()
        {
            // EnumHelper answers None for an unknown name, and TextData passes those over.
            TextData.Instance.SetNewText("[[\"MM1\",\"Level {0}\"][\"NoSuchKey\",\"x\"][\"FreePw1\",\"Free\"]]");
            Assert.Equal("Level {0}", TextData.Instance.GetText(TextKeys.MM1));
            Assert.Equal("Free", TextData.Instance.GetText(TextKeys.FreePw1));
            Assert.Equal("", TextData.Instance.GetText(TextKeys.MM2));
        }

        private const string Steps = "{\"AvatarQuick\":2,\"Booster\":1,\"LogFB\":1,\"PowerUp\":1,\"SWAG\":1,\"FirstUserMenu\":1,\"Notification\":1}";

        [Fact]
        public void AccountDataWithoutScriptValuesLogsInWithDefaults()
        {
            // CheckServerData turns the missing values into 0, "" and empty lists.
            Game.ToMainMenu(() => StandInServer.Reply("AccountDetailsRequest", null,
                "{\"displayName\":\"Sami\",\"userId\":\"5c9a3f1e2b7d4a0012e4b101\",\"currency1\":10,\"externalIds\":{},\"location\":{}," +
                "\"scriptData\":{\"LVL\":1,\"DataTutorial\":" + Steps + ",\"LVLOpenTutorial\":{},\"Backgrounds\":{}}}"));
            Assert.Equal(10, PlayerData.Instance.GetSoftCurrency());
            Assert.Equal(0, PlayerData.Instance.GetHardCurrency());
            Assert.Equal(0, PlayerData.Instance.GetTrophies());
        }
    
        [Fact]
        public void EveryAwakeRunsBeforeAnyStartAndACoroutineWaitsOnTheClock()
        {
            // LoadingWindow.Start reads the instance that LanguageManager.Awake sets, though it is created first.
            Engine.Reset();
            StandInServer.Reset();
            StandInServer.Offline = true;
            LanguageManager.instance = null;
            Engine.DefineScene("Order", () =>
            {
                Scenes.Add<LoadingWindow>("LoadingWindow");
                Scenes.Add<LanguageManager>("LanguageManager");
                Scenes.Add<Tarneeb.Server.ServerLogin>("ServerLogin");
                Scenes.Add<NoConnectionWindow>("NoConnectionWindow").gameObject.SetActive(false);
            });
            Engine.Start("Order");
            Engine.Step();
            Assert.Empty(Engine.Errors);
            Assert.DoesNotContain("arabicLogo", Engine.Show());
            // ServerLogin polls the server once a second: the window shows on the 60th attempt, not before.
            Engine.Run(58.5f);
            Assert.DoesNotContain("NoConnectionWindow", Engine.Show());
            Engine.Run(1);
            Assert.Contains("NoConnectionWindow", Engine.Show());
        }
    }
}
