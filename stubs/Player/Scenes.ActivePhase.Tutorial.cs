// Stand-in for the ActivePhase scene (see Scenes.cs): the basic tutorial's objects.
using UnityEngine;

namespace Tarneeb.Player
{
    public static partial class Scenes
    {
        private static void ActivePhaseTutorial()
        {
        }
    }
}
