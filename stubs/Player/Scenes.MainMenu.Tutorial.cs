// Stand-in for the MainMenu scene (see Scenes.cs): the menu onboarding. TutorialOne finds
// PreGameTutor (the BT1/BT2 intro before the tutorial table), which starts hidden.
using Tarneeb.Tutorial;

namespace Tarneeb.Player
{
    public static partial class Scenes
    {
        private static void MenuTutorial()
        {
            Add<PreGameTutor>("PreGameTutor").gameObject.SetActive(false);
            Add<TutorialOne>("TutorialOne");
        }
    }
}
