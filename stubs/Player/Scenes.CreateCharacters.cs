// Stand-in for the CreateCharacters scene, where a new player makes a character (see Scenes.cs).
using UnityEngine;

namespace Tarneeb.Player
{
    public static partial class Scenes
    {
        private static void BuildCreateCharacters()
        {
        }
    }
}
