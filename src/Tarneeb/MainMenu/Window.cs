/*
 * Base class for menu windows. OpenWindow looks up the MainMenuController only in the main menu
 * scene and only while MM is null, stores the arguments in Param, activates the object and then
 * calls the Open hook. CloseWindow deactivates the object and then calls Close.
 */
using Tarneeb.Constant;
using UnityEngine.SceneManagement;
using UnityEngine;

namespace Tarneeb.MainMenu
{
    public abstract class Window : MonoBehaviour
    {
        protected MainMenuController MM;
        protected object[] Param;

        public string Title
        {
            // The runtime type name, for example "ProfileWindow" for that subclass.
            get { return GetType().Name; }
        }

        public void OpenWindow(params object[] param)
        {
            if (SceneManager.GetActiveScene().name == Const.SceneMainMenu && MM == null)
            {
                MM = GameObject.FindGameObjectWithTag("MainMenuController")
                    .GetComponent<MainMenuController>();
            }

            Param = param;
            gameObject.SetActive(true);
            Open();
        }

        protected virtual void Open()
        {
        }

        public void CloseWindow()
        {
            gameObject.SetActive(false);
            Close();
        }

        protected virtual void Close()
        {
        }
    }
}
