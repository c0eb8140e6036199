// Stand-in for the MainMenu scene (see Scenes.cs): the menu onboarding.
using Tarneeb.Enums;
using Tarneeb.MainMenu;
using UnityEngine;

namespace Tarneeb.Player
{
    public static partial class Scenes
    {
        private static void MenuTutorial()
        {
        }
    }
}
