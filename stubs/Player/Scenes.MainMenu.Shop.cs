// Stand-in for the MainMenu scene (see Scenes.cs): shop, ads, daily reward, customize, boosters and backgrounds.
using Tarneeb.Enums;
using Tarneeb.MainMenu;
using UnityEngine;

namespace Tarneeb.Player
{
    public static partial class Scenes
    {
        private static void MenuShop()
        {
        }
    }
}
