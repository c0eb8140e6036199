using System;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.MainMenu;
using Tarneeb.Notification;
using Tarneeb.Server;
using Tarneeb.Utils;
using UnityEngine;

namespace Tarneeb.Tutorial
{
    /// <summary>
    /// First-run tutorial of the main menu. Each time the menu loads it shows the first step not
    /// yet done (DataTutorial value below the step) whose tutorial is open at the player's level
    /// (LVLOpenTutorial, when given): MeinFirst (FirstUserMenu) starts the basic tutorial table
    /// through PreGameTutor; Customize and QuickPlay are steps 1 and 2 of AvatarQuick; MainBooster
    /// and CustomizeBooster point at the free first booster until it is taken (the server then
    /// sets Booster); Facebook (LogFB) and NotificationPermission (Notification) are one notice each.
    /// </summary>
    public class TutorialOne : MonoBehaviour
    {
        public static TutorialOne instance;

        [SerializeField]
        private PreGameTutor preGameTutor;

        private TutorialWindow current = TutorialWindow.None;

        private void Awake()
        {
            instance = this;
        }

        private void Start()
        {
            PlayerCustomizationData.Instance.NewItemsBought += CustomizeDone;
            ShowTutorial();
        }

        private void OnDestroy()
        {
            PlayerCustomizationData.Instance.NewItemsBought -= CustomizeDone;
        }

        /// <summary>
        /// True while the customize step runs, so the customize grid and the quick-play tables
        /// stay where they are.
        /// </summary>
        public bool ChekCustomize()
        {
            return current == TutorialWindow.Customize;
        }

        /// <summary>
        /// Asks whether to skip the basic tutorial: Yes (1) runs skip, any other answer cont.
        /// </summary>
        public void ShowCancel(Action skip, Action cont)
        {
            NotificationData data = new NotificationData();
            data.SetDescription(TextKeys.BT12);
            data.SetButtons(new int[] { 0, 1 });
            data.SetNextAction((response) =>
            {
                if (response == 1)
                {
                    ActionHelper.CallAction(skip);
                }
                else
                {
                    ActionHelper.CallAction(cont);
                }
            });
            NotifacationMeneger.Instance.ShowNotification(data);
        }

        public void ShowTutorial()
        {
            if (IsOpen(TutorialKey.FirstUserMenu, 1))
            {
                current = TutorialWindow.MeinFirst;
                Save(TutorialKey.FirstUserMenu, 1);
                preGameTutor.ShowMe();
            }
            else if (IsOpen(TutorialKey.AvatarQuick, 1))
            {
                Show(TutorialWindow.Customize, TextKeys.TUT3, () => OpenPage(PageType.Customize));
            }
            else if (IsOpen(TutorialKey.AvatarQuick, 2))
            {
                Save(TutorialKey.AvatarQuick, 2);
                Show(TutorialWindow.QuickPlay, TextKeys.TUT2, () => OpenPage(PageType.QuickPlay));
            }
            else if (IsOpen(TutorialKey.Booster, 1))
            {
                Show(TutorialWindow.MainBooster, TextKeys.TUT7, () =>
                {
                    OpenPage(PageType.Customize);
                    Show(TutorialWindow.CustomizeBooster, TextKeys.TUT8, null);
                });
            }
            else if (IsOpen(TutorialKey.LogFB, 1))
            {
                Save(TutorialKey.LogFB, 1);
                Show(TutorialWindow.Facebook, TextKeys.TUT9, null);
            }
            else if (IsOpen(TutorialKey.Notification, 1))
            {
                Save(TutorialKey.Notification, 1);
                Show(TutorialWindow.NotificationPermission, TextKeys.TUT10, null);
            }
        }

        /// <summary>
        /// The customize step is done when the chosen clothes are bought; the quick-play step
        /// follows.
        /// </summary>
        private void CustomizeDone()
        {
            if (current != TutorialWindow.Customize)
            {
                return;
            }

            current = TutorialWindow.None;
            Save(TutorialKey.AvatarQuick, 1);
            ShowTutorial();
        }

        private bool IsOpen(TutorialKey key, int step)
        {
            int lvlOpen;
            return PlayerData.Instance.GetmyTutorialData()[key] < step
                && (!PlayerData.Instance.GetmyTutoriaLVLOpen().TryGetValue(key, out lvlOpen) || PlayerData.Instance.GetLVL() >= lvlOpen);
        }

        private void Save(TutorialKey key, int step)
        {
            PlayerData.Instance.GetmyTutorialData()[key] = step;
            ServerData.Instance.SendNewRequestInt(SetServerDataKey.DataTutorial, key, step);
        }

        /// <summary>
        /// The step's text with a lone OK; next runs on any answer.
        /// </summary>
        private void Show(TutorialWindow window, TextKeys text, Action next)
        {
            current = window;
            NotificationData data = new NotificationData();
            data.SetDescription(text);
            data.SetButtons(new int[] { 2 });
            data.SetNextAction((response) => ActionHelper.CallAction(next));
            NotifacationMeneger.Instance.ShowNotification(data);
        }

        private void OpenPage(PageType page)
        {
            MainMenuController.instance.OpenNewPage(page);
        }
    }
}
