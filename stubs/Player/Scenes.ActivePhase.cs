// Stand-in for the ActivePhase scene, the match table (see Scenes.cs): the four seats, the hand
// and the table, bidding and trump panels, score, TV, statistics, pause, chat and power-ups.
using System.Linq;
using Tarneeb.ActionPhase;
using Tarneeb.ActionPhase.Animations;
using Tarneeb.ActionPhase.Customization;
using Tarneeb.ActionPhase.Loading;
using Tarneeb.ActionPhase.UI;
using Tarneeb.AudioControl;
using Tarneeb.Customization;
using Tarneeb.Enums;
using Tarneeb.Localization;
using Tarneeb.Tutorial;
using TMPro;
using UnityEngine;
using Seat = Tarneeb.ActionPhase.Player;

namespace Tarneeb.Player
{
    public static partial class Scenes
    {
        private static void BuildActivePhase()
        {
            var prefab = TableNode("ActionPhasePrefab", null);
            Add<TV>("TV", prefab).gameObject.AddComponent<TVAnim>();
            TableNode("Pause-Button", prefab);
            TableNode("PanelData", prefab);
            Add<LoadActionSceen>("LoadActionSceen");
            Add<BlackMask>("BlackMask");
            OutfitLibrary();
            Add<Audio>("Audio").gameObject.tag = "Audio";
            Add<tk2dCamera>("tk2dCamera");
            Add<ActionPhazeOrderChange>("ActionPhazeOrderChange");
            // Answers "no" to a table invite that arrives during a match.
            Add<Tarneeb.Server.Table.ServerTableInvite>("ServerTableInvite");

            // The table: a slot per seat for the others' cards (also where my card flies to).
            var table = Add<GameTable>("GameTable");
            var slots = Many<tk2dSprite>("Slot", table, 4);
            Set(table, "cardOnTable", slots);
            Set(table, "goldCardOnTable", Many<tk2dSprite>("Gold", table, 4));

            // My hand: the card template is copied for each card of playerCards.
            var hand = Add<CardsPanel>("CardsPanel");
            Add<CardInHandPositions>("CardInHandPositions");
            var card = Add<Card>("Card", hand);
            card.gameObject.SetActive(false);
            Set(card, "myAnimation", card.gameObject.AddComponent<CardAnimation>());
            Set(card, "cardCollider", card.gameObject.AddComponent<BoxCollider>());
            var gold = Add<tk2dSprite>("Gold", card);
            gold.gameObject.SetActive(false);
            Set(card, "cardSpriteGold", gold);
            Set(card, "cardPositionOnTable", slots.Select(s => s.transform).ToArray());
            Set(hand, "CardObj", card.gameObject);

            // The four seats, me at 0; Player2/AllInfo is moved by the banner.
            var bubble = Hidden("BidBubble", prefab);
            Add<TextMeshPro>("text", bubble.transform);
            var players = new Seat[4];
            for (int i = 0; i < 4; i++)
            {
                var p = players[i] = Add<Seat>("Player" + i, prefab);
                p.PeepId = i;
                p.transform.localPosition = new Vector3(i % 2 == 0 ? 0 : 8 - 4 * i, i % 2 == 0 ? 4 * i - 4 : 0, 0);
                TableNode("AllInfo", p);
                var trump = Hidden("Trump", p);
                Add<tk2dSprite>("Tarneeb", trump.transform);
                Set(p, "Tarneeb", trump);
                Set(p, "anim", Many<tk2dSpriteAnimator>("Timer", p, 2));
                Set(p, "m_CardOnHend", hand.gameObject);
                var chat = Add<PlayersChatShow>("Chat", p);
                Set(chat, "BidObj", bubble);
                Set(p, "Chat", chat);
                var look = Add<SelectPlayersPrefabActionPhase>("Avatar", p);
                Set(look, "ManChar", TableAvatar("Man", look, p, true));
                Set(look, "WomanChar", TableAvatar("Woman", look, p, false));
                Set(p, "Customization", look);
            }

            var bidding = Add<Bidding>("Bidding");
            var bidPanel = Hidden("Panel", bidding);
            var bids = new GameObject[7];
            for (int i = 0; i < 7; i++)
            {
                var b = Add<BoxCollider>("Bid" + (i + 7), bidPanel.transform);
                Add<tk2dSprite>("Sprite", b);
                bids[i] = b.gameObject;
            }
            Set(bidding, "Buttons", bids);
            var trumpPanel = Add<TarneebPanel>("TarneebPanel");
            Hidden("Panel", trumpPanel);
            Set(trumpPanel, "m_CardOnHend", hand.gameObject);
            var score = Add<ScorePanel>("ScorePanel");
            Set(score, "Panel", Many<tk2dSlicedSprite>("Bar", score, 13));

            var round = Add<RoundStatisticWindow>("RoundStatisticWindow");
            var roundWindow = Hidden("Window", round).transform;
            foreach (var f in new[] { "_currentRoundRed", "_currentRoundBlue", "_totalRed", "_totalBlue" })
            {
                Set(round, f, Add<TextMeshPro>(f.TrimStart('_'), roundWindow));
            }

            Add<ActionPhaseStatistics>("ActionPhaseStatistics");
            Add<WinLoseStatistics>("WinLoseStatistics").gameObject.SetActive(false);
            Add<ShowVideo>("ShowVideo").gameObject.SetActive(false);

            var pause = Add<PauseMenu>("PauseMenu");
            var alarm = Hidden("Alarm", Hidden("Window", pause).transform);
            Set(pause, "AlarmWindow", alarm);
            Set(pause, "alarmDescription", Add<TextMeshLocalization>("Text", alarm.transform));
            var loading = TableNode("Loading", pause);
            Hidden("Mask", loading);
            Hidden("Spinner", loading);
            Set(pause, "loading", loading.gameObject);
            Hidden("Window", Add<DropGameNotWindow>("DropGameNotWindow"));

            // Chat and power-ups.
            Add<ShowChat>("ShowChat").gameObject.AddComponent<Animation>();
            Add<ChatPanel>("ChatPanel");
            var messages = Add<ChatPowerUpMessageManager>("ChatPowerUpMessageManager");
            messages.gameObject.AddComponent<Animation>();
            Set(messages, "AllMessageObj", new[] { "Mess1", "Mess2", "Mess3" }.Select(n => Hidden(n, messages)).ToArray());
            Set(messages, "AllPlayersChat", players.Select(p => p.GetComponentInChildren<PlayersChatShow>(true)).ToArray());
            var anim = Add<PowerUpAnimController>("PowerUpAnim");
            var clip = Add<tk2dSpriteAnimator>("Anim", anim);
            clip.gameObject.SetActive(false);
            Set(anim, "Anim", clip);
            var flights = Hidden("Flights", anim);
            var items = new GameObject[5];
            for (int i = 0; i < 5; i++)
            {
                var item = Add<PwItemAnim>("PW" + i, flights.transform);
                Set(item, "Key", (PowerUp)i);
                items[i] = item.gameObject;
            }
            Set(anim, "PowerUpObj", items);
            Set(anim, "Players", players);
            Set(anim, "PlayersTarget", players.Select(p => p.transform).ToArray());
            Set(anim, "PlayersSend", players.Select(p => p.transform).ToArray());
            Set(messages, "PowerUpAnim", anim);

            var ui = Add<PowerUpUI>("PowerUpUI");
            Set(ui, "Alarm", Hidden("Alarm", ui));
            var group = Add<tk2dUIToggleButtonGroup>("Players", ui);
            var toggles = Many<tk2dUIToggleButton>("Receiver", group, 4);
            group.OnChange += () => ui.SendMessage("NewReceiver");
            Set(group, "toggleBtns", toggles);
            Set(ui, "ReceiversGroup", group);
            Set(ui, "AllPlayer", players);
            Set(ui, "PlayerNickName", toggles.Take(3).Select(t => t.gameObject.AddComponent<TextMeshLocalization>()).ToArray());
            var shop = TableNode("PowerUps", ui);
            var buttons = Many<tk2dButton>("PW", shop, 5);
            Set(ui, "PriseCount", buttons.Select(b => Add<TextMeshLocalization>("Price", b)).ToArray());
            Set(ui, "NumberCount", buttons.Select(b => Add<TextMeshLocalization>("Count", b)).ToArray());
            Set(ui, "Masks", buttons.Select(b => Hidden("Mask", b)).ToArray());

            var enemy = Add<ShowEnemyCard>("ShowEnemyCard");
            var enemyPanel = Hidden("Panel", enemy);
            Set(enemy, "panel", enemyPanel);
            Set(enemy, "enemyCards", Many<tk2dSprite>("Card", enemyPanel.transform, 13));
            Add<CheckMessageActivePhase>("CheckMessageActivePhase");
            Add<ConnectChecker>("ConnectChecker").gameObject.SetActive(false);

            // The power-up tutorial: its window, the button it hangs on, the receivers and power-ups.
            var tutorial = Add<TutorialActionPhase>("TutorialActionPhase");
            var window = Hidden("TutorialWindow", tutorial);
            Set(window.AddComponent<Arrow>(), "m_Arrowe", new[] { Hidden("Arrow", window.transform) });
            var onButton = Hidden("OnButton", window.transform);
            onButton.AddComponent<tk2dButton>();
            Set(window.AddComponent<TutorialWindowTexContoller>(), "onButton", onButton);
            Set(tutorial, "m_PowerUpWindow", window);
            Set(tutorial, "m_Button", Add<tk2dButton>("PowerUp-Button").gameObject);
            Set(tutorial, "Players", group.gameObject);
            Set(tutorial, "PowerUps", shop.gameObject);
            ActivePhaseTutorial();
        }

        /// <summary>A seat's man or woman model, turned by the seat.</summary>
        private static ShowPlayerInGame TableAvatar(string name, Component parent, Seat seat, bool man)
        {
            var model = Add<ShowPlayerInGame>(name, parent);
            Set(model, "Man", man);
            Set(model.gameObject.AddComponent<RotationPlayerInActionPhase>(), "PlayerData", seat);
            return model;
        }

        /// <summary>An empty object under parent (a root when parent is null).</summary>
        private static Transform TableNode(string name, Component parent)
        {
            var go = new GameObject(name);
            if (parent != null) { go.transform.SetParent(parent.transform); }
            return go.transform;
        }
    }
}
