/*
 * After a one-second delay, collects the keys of achievements whose target is met at a step below
 * 2 and shows a notification for the first one. The notification offers no, yes and exit buttons,
 * and yes opens the achievements window through the main menu controller. The description text is
 * chosen from the part of the key's name before the underscore.
 */
using System.Collections;
using System.Collections.Generic;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.MainMenu;
using Tarneeb.Server;
using IXVANOR_Core.Scripts.Network.Data;
using UnityEngine;

namespace Tarneeb.Notification
{
    public class CallWindnows : MonoBehaviour
    {
        [SerializeField]
        private MainMenuController MainMenuControllerData;

       private IList<AchievementsKey> AchievementsKeyList;
        private IDictionary<GrandAchievementsKey, GrandAchievementsData> allAchievements;

        void Start()
        {
            StartCoroutine(GetData());
           // The coroutine waits a second before using the list, so the list already exists by
           // then.
           AchievementsKeyList = new List<AchievementsKey>();
        }

        IEnumerator GetData()
        {
            yield return new WaitForSeconds(1f);
            allAchievements = GameData.Instance.GetAchievements();
            GetDataAchievement();
            CheckList();
        }

        private void GetDataAchievement()
        {
            foreach(GrandAchievementsData ach in allAchievements.Values)
            {
                // Here the step must be under 2, while the menu badge also counts step 2.
                if(ach.GetCurrentAchievement().target <= ach.progress && ach.step < 2)
                {
                    CheckAchivments(ach.GetCurrentAchievement().key);
                }
            }
        }

        private void CheckList()
        {
            if(AchievementsKeyList.Count == 0)
            {
                return;
            }
            // Only one window is shown per run, for the first key collected.
            ShowAchievementsWindow(AchievementsKeyList[0]);
            AchievementsKeyList.Remove(AchievementsKey.EC_1);
        }

        private static Dictionary<string, int> js;
        void CheckAchivments(AchievementsKey key)
        {
            AchievementsKeyList.Add(key);
        }

        public void ShowAchievementsWindow(AchievementsKey key)
        {
            NotificationData notifct = new NotificationData();
            notifct.SetTitleKey(TextKeys.NotW32);
            notifct.SetDescription(GetTexs(key));
            notifct.SetButtons(new int[] { (int)NotificationControlButtonId.kControlButtonIDNo,
                                            (int)NotificationControlButtonId.kControlButtonIDYes,
                                            (int)NotificationControlButtonId.kControlButtonIDExit });
            notifct.SetNextAction((response) =>
            {
                // Only the yes button acts; the other buttons trigger nothing here.
                if (response == (int)NotificationControlButtonId.kControlButtonIDYes)
                {
                    MainMenuControllerData.OpenNewWindow(Enums.WindowsType.Achievements);
          
                }
            });

            NotifacationMeneger.Instance.ShowNotification(notifct);
        }

        private TextKeys GetTexs(AchievementsKey key)
        {
            // A key whose name starts with MSC_ gives ach3; a key with no listed prefix gives
            // None.
            switch (key.ToString().Split('_')[0]) // prefix before _
            {
                case "EC":
                    return TextKeys.ach1;
                case "HS":
                    return TextKeys.ach6;
                case "LW":
                    return TextKeys.ach5;
                case "MSC":
                    return TextKeys.ach3;
                case "PH":
                    return TextKeys.ach4;
                case "PU":
                    return TextKeys.ach7;
                case "WW":
                    return TextKeys.ach2;
                default:
                    return TextKeys.None;
            }
        }
    }
}
