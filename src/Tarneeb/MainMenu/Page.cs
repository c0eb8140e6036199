/*
 * Base class for menu pages. PageOpen finds the MainMenuController by tag the first time, stores
 * the parameters and activates the page before calling the Open hook. PageClose deactivates the
 * page, calls Close and returns true.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.Notification;
using SimpleJSON;

namespace Tarneeb.MainMenu
{
    public abstract class Page : MonoBehaviour
    {
        public string Title { get { return GetType().Name; } }
        protected MainMenuController MM;
        protected object[] Param;

        public virtual void PageOpen(object[] param = null)
        {
            if (MM == null)
            {
                MM = GameObject.FindGameObjectWithTag("MainMenuController").GetComponent<MainMenuController>();
            }

            Param = param;
            gameObject.SetActive(true);
            Open();
        }

        protected virtual void Open() { }

        /// <summary>
        /// Overrides may return false to keep the page open, as Customize does.
        /// </summary>
        public virtual bool PageClose()
        {
            gameObject.SetActive(false);
            Close();
            return true;
        }

        protected virtual void Close() { }
    }
}
