// Stand-in for the MainMenu scene (see Scenes.cs): the navigator with its pages in PageType order
// and windows in WindowsType order; each part of the menu adds its own objects.
using Tarneeb.Enums;
using Tarneeb.Facebook;
using Tarneeb.MainMenu;
using UnityEngine;

namespace Tarneeb.Player
{
    public static partial class Scenes
    {
        private static Page[] _pages;
        private static Window[] _windows;

        private static void BuildMainMenu()
        {
            var mm = Add<MainMenuController>("MainMenuController");
            mm.gameObject.tag = "MainMenuController";
            mm.gameObject.AddComponent<FacebookMenu>();
            _pages = new Page[(int)PageType.None];
            _windows = new Window[(int)WindowsType.None];
            MenuShell(mm);
            MenuPlay();
            MenuShop();
            MenuSocial();
            MenuTutorial();
            Set(mm, "pages", _pages);
            Set(mm, "windows", _windows);
        }

        /// <summary>A page of the menu, hidden until the navigator opens it.</summary>
        private static T Page<T>(PageType type) where T : Page
        {
            var page = Add<T>(type.ToString());
            page.gameObject.SetActive(false);
            _pages[(int)type] = page;
            return page;
        }

        /// <summary>A window of the menu, hidden until the navigator opens it.</summary>
        private static T Window<T>(WindowsType type) where T : Window
        {
            var window = Add<T>(type.ToString());
            window.gameObject.SetActive(false);
            _windows[(int)type] = window;
            return window;
        }
    }
}
