// Stand-in for the MainMenu scene (see Scenes.cs): achievements, leaderboards, friends, gifts, inbox and profile.
using Tarneeb.Enums;
using Tarneeb.MainMenu;
using UnityEngine;

namespace Tarneeb.Player
{
    public static partial class Scenes
    {
        private static void MenuSocial()
        {
        }
    }
}
