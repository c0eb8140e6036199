// Stand-in for the CreateCharacters scene, where a new player makes a character (see Scenes.cs).
using Tarneeb.Customization;
using Tarneeb.Enums;
using Tarneeb.MainMenu;
using Tarneeb.MainMenu.Customization;
using UnityEngine;

namespace Tarneeb.Player
{
    public static partial class Scenes
    {
        private static void BuildCreateCharacters()
        {
            OutfitLibrary();
            // The character screen follows the first-run language picker, which its Done shows.
            var screen = new GameObject("CharacterScreen").transform;
            var figures = Figures<ShowPlayerInMenu>("Char");
            figures.transform.SetParent(screen);
            var creator = Add<Tarneeb.GameLobby.CreateCharacters>("CreateCharacters", screen);
            creator.gameObject.AddComponent<SelectSex>();
            Set(creator, "Char", figures.gameObject);
            Set(creator, "Nickname", Add<EnterNickname>("Nickname", screen));
            var panel = Add<CustomizationPanel>("CustomizePanel", screen);
            var tabsAnimation = Add<CustomizationAnimation>("CustomizationAnimation", screen);
            var customizeButton = Add<tk2dButton>("CustomizeButton", tabsAnimation);
            Hidden("Inactive", customizeButton);
            Set(tabsAnimation, "CustomizeButton", customizeButton.gameObject);
            Set(tabsAnimation, "CustomizePanel", panel.gameObject);
            Set(creator, "CustomizePanel", panel.gameObject);
            foreach (string item in new[] { "ManItem", "WomanItem", "BoosterItem" })
            {
                var template = Add<CustomizationItem>(item, panel);
                template.gameObject.AddComponent<AudioSource>();
                Add<tk2dSprite>("Icon", template);
                template.gameObject.SetActive(false);
                Set(panel, item, template.gameObject);
            }
            // The tabs in ChangeScrolBar's order; the group calls it on a change, as wired in the scene.
            var tabs = Add<tk2dUIToggleButtonGroup>("Tabs", panel);
            foreach (string tab in new[] { "Hairs", "Faces", "Tops", "Bottoms", "Accessories", "Shoes", "Boosters" })
            {
                Add<tk2dUIToggleButton>(tab, tabs);
            }
            tabs.OnChange += () => panel.SendMessage("ChangeScrolBar");
            Set(panel, "Panel", tabs);
            screen.gameObject.SetActive(false);
            var picker = Add<ChooseLanguage>("ChooseLanguage");
            picker.nextmenu = screen.gameObject;
            LanguageButtons(picker, false);
            MessageButton("Done", picker, picker, "Done");
        }
    }
}
