using Tarneeb.Enums;
using Tarneeb.Server;
using UnityEngine;

namespace Tarneeb.MainMenu
{
    public class SelectCountryItem : MonoBehaviour
    {
        [SerializeField]
        SelectCountry MainSelectCountry;

        Country MyCountry;
        /// <summary>
        /// This flag is static, so one pending server request blocks presses on every flag item
        /// until the response arrives.
        /// </summary>
        static bool CanUse;

        void Start()
        {
            // Each item's Start resets the shared lock to true.
            CanUse = true;
        }

        public void SetCountry(Country country, bool currentCountry)
        {
            MyCountry = country;
            transform.GetChild(0).GetComponent<tk2dSprite>().SetSprite(country.ToString());
            CurrentCountry(currentCountry);
        }

        void CurrentCountry(bool currentCountry)
        {
        }

        void PressButton()
        {
            if (CanUse)
            {
                CanUse = false;
                ServerData.Instance.SendNewRequest(SetServerDataKey.Country, MyCountry.ToString(), ShowCountry);
            }
        }

        private void ShowCountry(GameSparks.Api.Responses.LogEventResponse response)
        {
            // The country is saved locally and the window closed only when the server reports
            // ChangeStatus true; the lock is released either way, also when the flag is missing.
            if (response.ScriptData.GetBoolean("ChangeStatus") == true)
            {
                MainSelectCountry.CountryWasSelected(MyCountry);
                MainSelectCountry.CloseWindow();
            }
            CanUse = true;
        }
    }
}
