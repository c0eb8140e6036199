// Stand-in for the MainMenu scene (see Scenes.cs): HUD, notifications, settings and the language switch.
using System;
using Tarneeb.Animations;
using Tarneeb.AudioControl;
using Tarneeb.Customization;
using Tarneeb.Enums;
using Tarneeb.Error;
using Tarneeb.Localization;
using Tarneeb.MainMenu;
using Tarneeb.MainMenu.Avatar;
using Tarneeb.MainMenu.Bar;
using Tarneeb.MainMenu.Customization;
using Tarneeb.Notification;
using Tarneeb.Server.Table;
using UnityEngine;

namespace Tarneeb.Player
{
    public static partial class Scenes
    {
        private static void MenuShell(MainMenuController mm)
        {
            Add<TopMenu>("TopMenu");
            Add<XPBarMove>("XPBar");
            Add<ProfileAvatarManager>("ProfileAvatarManager");
            OutfitLibrary();
            Figures<ShowPlayerInMenu>("Character");
            var page = Page<Tarneeb.MainMenu.MainMenu>(PageType.MainMenu);
            KeyLabel("QuickPlayButton", page, TextKeys.MM2);
            KeyLabel("CustomizeButton", page, TextKeys.MM4);
            KeyLabel("ShopButton", page, TextKeys.MM5);

            var notices = Add<NotifacationMeneger>("Notifications");
            var library = notices.gameObject.AddComponent<NotificationWindowsLibrary>();
            var okNo = Add<NotificationOkNoClose>("OkNoClose", notices);
            okNo.gameObject.SetActive(false);
            // Button index = answer as NotificationWindow reports it; 5 is the video button (answer 0).
            string[] messages = { "Button1", "Button", "ButtonClose", "Button", "Button", "Button1" };
            var buttons = new GameObject[messages.Length];
            for (int i = 0; i < messages.Length; i++) { buttons[i] = MessageButton("Button" + i, okNo, okNo, messages[i]).gameObject; }
            Set(okNo, "_buttons", buttons);
            var invite = Add<NotificationInvite>("Invite", notices);
            invite.gameObject.SetActive(false);
            MessageButton("Accept", invite, invite, "Button");
            MessageButton("Decline", invite, invite, "Button1");
            var newLevel = Add<NotificationPlayerNewLevel>("NewLevel", notices);
            newLevel.gameObject.SetActive(false);
            Set(newLevel, "_manItem", Add<UnlockedItem>("ManItem", newLevel).gameObject.AddComponent<tk2dSprite>().gameObject);
            Set(newLevel, "_womanItem", Add<UnlockedItem>("WomanItem", newLevel).gameObject.AddComponent<tk2dSprite>().gameObject);
            MessageButton("Customize", newLevel, newLevel, "Button1");
            MessageButton("Close", newLevel, newLevel, "ButtonClose");
            library._noImgOkNo = okNo;
            library._invite = invite;
            library._newLevel = newLevel;
            library._mask = Hidden("Mask", notices);
            Add<NewPlayerLevelWindowCallbacks>("NewPlayerLevelWindowCallbacks");
            Add<CallWindnows>("CallWindnows");
            Add<ErrorParser>("ErrorParser");
            Add<AnimController>("AnimController");
            Add<ServerTableInvite>("ServerTableInvite");
            Badge(Add<GiftRecievedNotifier>("GiftRecievedNotifier"), "giftNotifier", "giftNotifierCounter");
            Badge(Add<InMail>("InMail"), "mailNotifier", "mailNotifierCounter");
            Add<AchievementsRecievedNotifier>("AchievementsRecievedNotifier");
            Add<FriendsRecievedNotifier>("FriendsRecievedNotifier");

            var audio = Add<Audio>("Audio");
            audio.gameObject.tag = "Audio";
            var settings = Window<SettingsWindow>(WindowsType.Settings);
            KeyLabel("Title", settings, TextKeys.set2);
            var languages = Hidden("LanguageWindow", settings);
            Set(settings, "LanguageWindow", languages);
            LanguageButtons(languages.transform, true);
        }

        /// <summary>The EN and AR buttons of a language picker.</summary>
        private static void LanguageButtons(Component picker, bool inSettings)
        {
            foreach (LanguagesEnums language in new[] { LanguagesEnums.EN, LanguagesEnums.AR })
            {
                var choice = Add<tk2dButtonLanguageSelection>(language.ToString(), picker);
                choice.currentLanguage = language;
                choice.inSettings = inSettings;
            }
        }

        /// <summary>A menu badge's counter lies on its sprite, so hiding the badge hides the count.</summary>
        private static void Badge(Component notifier, string sprite, string counter)
        {
            var badge = Add<tk2dSprite>(sprite, notifier);
            Set(notifier, sprite, badge);
            Set(notifier, counter, Add<TMPro.TextMeshPro>(counter, badge));
        }

        /// <summary>The outfit parts of both sexes (one per item id, in enum order), tagged for ShowPlayersCustomization.</summary>
        private static CustomizationLibrary OutfitLibrary()
        {
            var library = Add<CustomizationLibrary>("CustomizationLibrary");
            library.gameObject.tag = "CustomizationLibrary";
            Type[] parts = { typeof(Hairs), typeof(Faces), typeof(Top), typeof(Bottom), typeof(Shoes), typeof(Accessories) };
            string[] fields = { "Hairs", "Face", "Top", "Bottom", "Shoes", "Accessories" };
            foreach (string sex in new[] { "man", "woman" })
            {
                for (int i = 0; i < parts.Length; i++)
                {
                    var root = Hidden(sex + fields[i], library);
                    foreach (var id in Enum.GetNames(parts[i]))
                    {
                        // ShowPlayersCustomization leaves the last accessory out, so None fills that slot there.
                        if (id == "None" && parts[i] != typeof(Accessories)) { continue; }
                        var part = new GameObject(id);
                        part.transform.SetParent(root.transform);
                        part.AddComponent<tk2dSprite>().SetSprite(id);
                    }
                    Set(library, sex + fields[i], root);
                }
            }
            return library;
        }

        /// <summary>The man and woman figures SelectPlayersPrefabMenu switches between.</summary>
        private static SelectPlayersPrefabMenu Figures<T>(string name) where T : ShowPlayersCustomization
        {
            var select = Add<SelectPlayersPrefabMenu>(name);
            var man = Add<T>("Man", select);
            Set(man, "Man", true);
            Set(select, "ManChar", man.gameObject);
            Set(select, "WomanChar", Add<T>("Woman", select).gameObject);
            return select;
        }

        /// <summary>A label that shows a text key (TextMeshLocalization with its key set in the scene).</summary>
        private static TextMeshLocalization KeyLabel(string name, Component parent, TextKeys key)
        {
            var label = Add<TextMeshLocalization>(name, parent);
            Set(label, "key", key);
            return label;
        }

        /// <summary>A tk2d button that sends message to target when pressed.</summary>
        private static tk2dButton MessageButton(string name, Component parent, Component target, string message)
        {
            var button = Add<tk2dButton>(name, parent);
            button.targetObject = target.gameObject;
            button.messageName = message;
            return button;
        }
    }
}
