/*
 * Shows the player's country flag and localized name, refreshing on each PlayerData.CountryChange
 * event and opening the country picker window on request.
 */
using UnityEngine;
using Enums = Tarneeb.Enums;
using Localization = Tarneeb.Localization;
using PlayerData = Tarneeb.Data.PlayerData;

namespace Tarneeb.MainMenu
{
    public class ShowCountry : MonoBehaviour
    {
        [SerializeField]
        tk2dSprite CountryIcon;
        [SerializeField]
        Localization.TextMeshLocalization CountryName;
        [SerializeField]
        Window SelectCountry;

        void Start()
        {
            // Subscribed before the first display so later changes are shown; OnDestroy removes
            // the handler.
            PlayerData.Instance.CountryChange += ShowNewCountry;
            ShowNewCountry(PlayerData.Instance.GetCountry());
        }

        private void OnDestroy()
        {
            PlayerData.Instance.CountryChange -= ShowNewCountry;
        }

        void ShowNewCountry(Enums.Country currentCountry)
        {
            CountryIcon.SetSprite(currentCountry.ToString());
            // The country enum's name is parsed as a TextKeys value for the localized label.
            CountryName.SetText(Utils.EnumHelper.GetEnumFromString<Tarneeb.Enums.TextKeys>((currentCountry.ToString())));
        }

        void StartSelectCountry()
        {
            SelectCountry.OpenWindow();
        }
    }
}
