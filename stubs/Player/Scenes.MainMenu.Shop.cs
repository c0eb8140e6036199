// Stand-in for the MainMenu scene (see Scenes.cs): shop, ads, daily reward, customize, boosters and backgrounds.
using TMPro;
using Tarneeb.Customization;
using Tarneeb.Customization.Friends;
using Tarneeb.Enums;
using Tarneeb.Localization;
using Tarneeb.MainMenu;
using Tarneeb.Purchases;
using UnityEngine;

namespace Tarneeb.Player
{
    public static partial class Scenes
    {
        private static readonly string[] Packs =
        {
            "coin_pack_small", "coin_pack_under_average", "coin_pack_medium", "coin_pack_above_average", "coin_pack_big", "coin_pack_huge",
            "diamond_pack_small", "diamond_pack_under_average", "diamond_pack_medium", "diamond_pack_above_average", "diamond_pack_big", "diamond_pack_huge",
        };

        private static void MenuShop()
        {
            // Shop: one entry per product, named by its id ("press coin_pack_small"); the list plays the click sound.
            var packs = Add<AudioSource>("Packs", Page<Shop>(PageType.Shop));
            foreach (string id in Packs)
            {
                Set(Button(Add<CurrencyPack>(id, packs), "OnClick"), "ProductId", id);
            }

            // Customize: totals, booster info, the three tabs (items, hair colour, skin colour) and the item grid.
            var customize = Page<Customize>(PageType.Customize);
            Set(customize, "SwagPoints", Add<TextMeshLocalization>("SwagPoints", Child("SwagInfo", customize)));
            Set(customize, "EX", Add<TextMeshPro>("EX", Child("EXInfo", customize)));
            Set(customize, "Soft", Add<TextMeshPro>("Soft", Child("SoftInfo", customize)));
            Set(customize, "Time", Add<TextMeshPro>("Time", Child("TimeInfo", customize)));
            var panel = Add<CustomizationPanel>("CustomizationPanel", customize);
            var items = Child("Items", panel);
            Set(panel, "Content", Child("Content", items).gameObject);
            var tabs = Add<tk2dUIToggleButtonGroup>("Tabs", panel);
            foreach (string tab in new[] { "Hair", "Face", "Top", "Bottom", "Accessories", "Shoes", "Boosters" })
            {
                Add<tk2dUIToggleButton>(tab, tabs);
            }
            // The group sends its change message to the panel, as the scene's toggle group does.
            tabs.OnChange += () => panel.gameObject.SendMessage("ChangeScrolBar");
            Set(panel, "Panel", tabs);
            Set(panel, "ManItem", Cell("ManItem", panel));
            Set(panel, "WomanItem", Cell("WomanItem", panel));
            Set(panel, "BoosterItem", Cell("BoosterItem", panel));
            var anim = Add<CustomizationAnimation>("CustomizationAnimation", customize);
            var customizeButton = Child("CustomizeButton", anim);
            Child("Selected", customizeButton);
            Set(anim, "CustomizeButton", customizeButton.gameObject);
            Set(anim, "CustomizePanel", items.gameObject);

            // Screenshot page: the background picker (one item per background, bought with the buy button) and the friends list.
            var shot = Page<CustomizeScreenShot>(PageType.CustomizeScreenShot);
            var backgrounds = Add<CustomizationBackgroundsPanel>("Backgrounds", shot);
            Set(shot, "buyButton", Button(Child("BuyButton", shot), "BuyBackground", backgrounds).gameObject);
            for (var key = BackgroundsKey.Menu; key < BackgroundsKey.None; key++)
            {
                var item = Add<BackgroundItem>(key.ToString(), backgrounds);
                item.keyItem = key;
                item.typecurency = key < BackgroundsKey.Cafe ? typeCurrecncy.Coins : typeCurrecncy.Diamonds;
                Button(item, "ClickedMe");
                Add<tk2dSlicedSprite>("panel", item);
                Child("Block", item);
                Child("coin", item);
                Child("price", item);
            }
            var friends = Add<CustomizationFriendsPanel>("Friends", shot);
            var example = Button(Add<FriendCustomizationItem>("Example", friends), "ClickedMe");
            example.gameObject.AddComponent<EntryName>();
            Add<tk2dSlicedSprite>("panel", example);
            example.gameObject.SetActive(false);
            Set(friends, "Example", example.gameObject);
            var man = Add<ShowFriendCustomization>("FriendMan", friends);
            Set(man, "Man", true);
            man.gameObject.SetActive(false);
            Set(friends, "manObj", man);
            Set(friends, "womanObj", Add<ShowFriendCustomization>("FriendWoman", friends));

            // Daily reward: seven days (coins, some gems), the gift of the last day and the claim button.
            var daily = Window<DailyRewardWindow>(WindowsType.DayliReward);
            var area = Add<tk2dUIScrollableArea>("ScrollableArea", daily);
            int[] soft = { 100, 200, 300, 400, 500, 750, 1000 }, hard = { 0, 0, 1, 0, 2, 0, 3 };
            var days = new GameObject[soft.Length];
            for (int i = 0; i < days.Length; i++)
            {
                var day = Add<DayRewardItem>("Day" + (i + 1), area);
                day.numday = i + 1;
                day.softcurrency = soft[i];
                day.hardcurrency = hard[i];
                Add<TextMeshLocalization>("title", day);
                Add<TextMeshPro>("coins", day);
                Add<TextMeshPro>("coins_hard", day);
                Add<tk2dSlicedSprite>("BG", day);
                Child("lockClaimed", day);
                Child("mask", day);
                days[i] = day.gameObject;
            }
            daily.items = days;
            daily.diamontcount = 5;
            Child("barpercent", daily);
            Add<TextMeshPro>("bartext", daily);
            Add<TextMeshPro>("CoinsToday", daily);
            Child("diamondToday", daily);
            Add<TextMeshPro>("HardCoinsToday", daily).gameObject.AddComponent<MeshRenderer>();
            Child("maskGift", daily);
            Add<TextMeshPro>("diamondGift", daily);
            Button(Child("ClaimButton", daily), "RewardButton", daily);

            Window<DailyChallengeWindow>(WindowsType.DailyChallenge);
            Add<VideoBoosterWindow>("VideoBoosterWindow").gameObject.SetActive(false);
        }

        /// <summary>A hidden item template of the customize grid: icon, click sound, and a button to its click handler.</summary>
        private static GameObject Cell(string name, Component parent)
        {
            var cell = Add<CustomizationItem>(name, parent);
            cell.gameObject.AddComponent<AudioSource>();
            cell.gameObject.AddComponent<EntryName>();
            Add<tk2dSprite>("Icon", cell);
            Button(cell, "ClikedMe");
            cell.gameObject.SetActive(false);
            return cell.gameObject;
        }

        /// <summary>An empty child object.</summary>
        private static Transform Child(string name, Component parent)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent.transform);
            return go.transform;
        }

        /// <summary>A tk2d button on the object that sends message to target (default: the object itself).</summary>
        private static T Button<T>(T owner, string message, Component target = null) where T : Component
        {
            var button = owner.gameObject.AddComponent<tk2dButton>();
            button.targetObject = (target ?? owner).gameObject;
            button.messageName = message;
            return owner;
        }

        /// <summary>
        /// Scene stand-in only: names a copied list entry after its icon sprite (items) or its label
        /// (friends), so the player can press one of them by that name.
        /// </summary>
        private class EntryName : MonoBehaviour
        {
            private void Start()
            {
                var icon = transform.Find("Icon");
                name = icon != null ? icon.GetComponent<tk2dSprite>().CurrentSprite.name : GetComponentInChildren<TextMeshPro>().text;
            }
        }
    }
}
