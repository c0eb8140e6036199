// Stand-in for the MainMenu scene (see Scenes.cs): quick play and the private table.
using Tarneeb.Enums;
using Tarneeb.Gestures;
using Tarneeb.Localization;
using Tarneeb.MainMenu;
using Tarneeb.MainMenu.Avatar;
using UnityEngine;

namespace Tarneeb.Player
{
    public static partial class Scenes
    {
        private static void MenuPlay()
        {
            Add<GesturesManager>("GesturesManager");

            // Quick play: one table template, copied six times by the page.
            var quick = Page<QuickPlay>(PageType.QuickPlay);
            ScrollParts(quick);
            var quickTable = Add<QuickPlayTable>("Table", quick);
            quickTable.gameObject.SetActive(false);
            Set(quickTable, "MainIcon", Many<tk2dSprite>("Icon", quickTable, 2));
            // The play button shows on an open table, the swag notice button on a locked one.
            Set(quickTable, "On", MessageButton("Play", quickTable, quickTable, "StartFindTable").gameObject);
            Set(quickTable, "Off", MessageButton("NeedSwag", quickTable, quickTable, "NoSwagPoints").gameObject);
            Set(quick, "Example", quickTable.gameObject);

            var waiting = Window<WaitingForPlayers>(WindowsType.FindingPlayers);
            Set(waiting, "PlayersIcon", Many<tk2dSprite>("Player", waiting, 4));
            MessageButton("Close", waiting, waiting, "CloseWindow");

            // Private table: the template with four seats and the 21/31/61 score toggles.
            var create = Page<CreateTable>(PageType.CreateTable);
            ScrollParts(create);
            var table = Add<CreateTableTable>("Table", create);
            table.gameObject.SetActive(false);
            Set(table, "MainIcon", Many<tk2dSprite>("Icon", table, 2));
            Set(table, "Score", Many<TextMeshLocalization>("Score", table, 3));
            Set(table, "Players", Many<TextMeshLocalization>("Name", table, 4));
            Set(table, "Icons", Many<ProfileAvatarUIObject>("Avatar", table, 4));
            Set(table, "Plus", Many<tk2dSprite>("Plus", table, 3));
            var group = Add<tk2dUIToggleButtonGroup>("ScoreGroup", table);
            group.sendMessageTarget = table.gameObject;
            group.SendMessageOnChangeMethodName = "NewGameScore";
            var colliders = new BoxCollider[3];
            for (int i = 0; i < 3; i++)
            {
                colliders[i] = Add<tk2dUIToggleButton>(new[] { "21", "31", "61" }[i], group).gameObject.AddComponent<BoxCollider>();
            }
            Set(table, "scoreGroup", group);
            Set(table, "scoreButtons", colliders);
            Set(create, "Example", table.gameObject);

            Window<AdList>(WindowsType.PlayerList);
            var players = Window<AddPlayersToTable>(WindowsType.AddPlayersToTable);
            var content = new GameObject("Content");
            content.transform.SetParent(players.transform);
            var row = Add<AddPlayersToTableItem>("Row", content.transform);
            row.gameObject.SetActive(false);
            Set(players, "Content", content);
            Set(players, "Example", row.gameObject);
        }

        /// <summary>The scroll area of a table page and its Up/Down buttons (Up goes to the next table).</summary>
        private static void ScrollParts(Page page)
        {
            var area = Add<tk2dUIScrollableArea>("Scroll", page);
            area.ContentLength = 100;
            Set(page, "scrollableArea", area);
            MessageButton("Up", page, page, "ScrollDown");
            MessageButton("Down", page, page, "ScrollUp");
        }

        /// <summary>count children holding T, named name0, name1...</summary>
        private static T[] Many<T>(string name, Component parent, int count) where T : Component
        {
            var items = new T[count];
            for (int i = 0; i < count; i++) { items[i] = Add<T>(name + i, parent); }
            return items;
        }
    }
}
