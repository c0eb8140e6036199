using System.Collections;
using System.Collections.Generic;
using Tarneeb.Analytics;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.Server;
using Tarneeb.Utils;
using UnityEngine;

namespace Tarneeb.MainMenu
{
    /// <summary>
    /// Main menu navigator on the object tagged "MainMenuController". The scene lists the pages in
    /// PageType order and the windows in WindowsType order. One page is shown at a time; windows
    /// open over it and CloseWindow closes the last one opened.
    /// </summary>
    public class MainMenuController : MonoBehaviour
    {
        public static MainMenuController instance;

        [SerializeField]
        private Page[] pages;

        [SerializeField]
        private Window[] windows;

        [SerializeField]
        private GameObject loading;

        /// <summary>
        /// The daily reward window opens by itself on the first main menu of a run only.
        /// </summary>
        private static bool _dailyRewardOpened;

        /// <summary>
        /// Set when the menu is left for the match scene; the next main menu reads the player's
        /// data again (coins, XP and level won there).
        /// </summary>
        private static bool _leftForTable;

        private Page _currentPage;

        /// <summary>
        /// The last page asked for, kept for ReopenPage when the shown page refused to close.
        /// </summary>
        private PageType _nextPage;
        private object[] _nextParam;

        private readonly List<Window> _openWindows = new List<Window>();

        void Awake()
        {
            instance = this;
        }

        /// <summary>
        /// After "Next" at the end of a match (GameData.PlayAgane) the quick-play page opens and
        /// searches the same table again; otherwise the main page opens.
        /// </summary>
        void Start()
        {
            if (_leftForTable)
            {
                _leftForTable = false;
                ServerData.Instance.GetPlayerData(null);
            }
            GameTables nextTable = GameData.Instance.GetNexTable();
            if (nextTable != GameTables.None)
            {
                OpenNewPage(PageType.QuickPlay);
                StartCoroutine(FindNextTable(nextTable));
                return;
            }

            OpenNewPage(PageType.MainMenu);
            if (!_dailyRewardOpened)
            {
                _dailyRewardOpened = true;
                OpenNewWindow(WindowsType.DayliReward);
            }
        }

        /// <summary>
        /// Waits a frame so that QuickPlay.Start has built its tables.
        /// </summary>
        IEnumerator FindNextTable(GameTables table)
        {
            yield return null;
            ((QuickPlay)pages[(int)PageType.QuickPlay]).GetTable(table).StartFindTable();
        }

        /// <summary>
        /// Closes the shown page and opens the one asked for with its parameters. A page that must
        /// ask the player first returns false from PageClose and calls ReopenPage when done.
        /// </summary>
        public void OpenNewPage(PageType pageType, params object[] param)
        {
            _nextPage = pageType;
            _nextParam = param;

            if (_currentPage != null)
            {
                if (!_currentPage.PageClose())
                {
                    return;
                }
                AnalyticsController.ClosePage(_currentPage.Title);
            }

            _currentPage = pages[(int)pageType];
            _currentPage.PageOpen(param);
            AnalyticsController.OpenPage(_currentPage.Title);
        }

        public void ReopenPage()
        {
            OpenNewPage(_nextPage, _nextParam);
        }

        public void OpenNewWindow(WindowsType windowType, params object[] param)
        {
            Window window = windows[(int)windowType];
            _openWindows.Remove(window);
            _openWindows.Add(window);
            window.OpenWindow(param);
            AnalyticsController.OpenWindow(window.Title);
        }

        /// <summary>
        /// Closes the last opened window that is still open; windows that were closed some other
        /// way are passed over.
        /// </summary>
        public void CloseWindow()
        {
            while (_openWindows.Count > 0)
            {
                Window window = _openWindows[_openWindows.Count - 1];
                _openWindows.RemoveAt(_openWindows.Count - 1);
                if (window.gameObject.activeSelf)
                {
                    window.CloseWindow();
                    AnalyticsController.CloseWindow(window.Title);
                    return;
                }
            }
        }

        /// <summary>
        /// Shows the loading screen while the match scene loads.
        /// </summary>
        public void ShowLoading()
        {
            _leftForTable = true;
            loading.SetActive(true);
        }

        /// <summary>
        /// Menu buttons (wired in the scene) pass the PageType or WindowsType name.
        /// </summary>
        private void ButtonOpenPage(string pageName)
        {
            OpenNewPage(EnumHelper.GetEnumFromString<PageType>(pageName));
        }

        private void ButtonOpenWindow(string windowName)
        {
            OpenNewWindow(EnumHelper.GetEnumFromString<WindowsType>(windowName));
        }
    }
}
