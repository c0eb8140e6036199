// Stand-in for the ActivePhase scene, the match table (see Scenes.cs).
using UnityEngine;

namespace Tarneeb.Player
{
    public static partial class Scenes
    {
        private static void BuildActivePhase()
        {
            ActivePhaseTutorial();
        }
    }
}
