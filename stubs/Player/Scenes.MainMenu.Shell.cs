// Stand-in for the MainMenu scene (see Scenes.cs): HUD, notifications, settings and the language switch.
using Tarneeb.Enums;
using Tarneeb.MainMenu;
using UnityEngine;

namespace Tarneeb.Player
{
    public static partial class Scenes
    {
        private static void MenuShell(MainMenuController mm)
        {
        }
    }
}
