// Stand-in for the ActivePhase scene (see Scenes.cs): the basic tutorial's objects. TutorialBasic
// is found by its tag and shows its six hint panels (hidden until shown) by index.
using Tarneeb.ActionPhase;
using Tarneeb.Constant;

namespace Tarneeb.Player
{
    public static partial class Scenes
    {
        private static void ActivePhaseTutorial()
        {
            var tutorial = Add<TutorialBasic>("TutorialBasic");
            tutorial.gameObject.tag = Const.TagTutorial;
            var windows = new TutorialBasicNotWindow[6];
            for (int i = 0; i < windows.Length; i++)
            {
                windows[i] = Add<TutorialBasicNotWindow>("TutorialWindow" + i, tutorial);
                windows[i].gameObject.SetActive(false);
            }
            Set(tutorial, "allWindows", windows);
        }
    }
}
