/*
 * Fills the player profile from PlayerData. Start subscribes to the name, country, swag and
 * currency events, and pushes every current value once through the same handlers. Games, win rate,
 * trophies, play time and friend counts have no subscription here, so they keep the values read at
 * Start. OnDestroy removes the five handlers. Opening the window requests the player's avatar, and
 * the store and customize buttons close this window before MainMenuController opens a page.
 */
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.Localization;
using Tarneeb.MainMenu.Avatar;
using UnityEngine;

namespace Tarneeb.MainMenu
{
    public class ProfileWindow : Window
    {
        [SerializeField]
        private TextMeshLocalization Name;

        [SerializeField]
        private TextMeshLocalization SwagPoints;

        [SerializeField]
        private TextMeshLocalization SoftCurrency;

        [SerializeField]
        private TextMeshLocalization HardCurrency;

        [SerializeField]
        private TextMeshLocalization PlayTime;

        [SerializeField]
        private TextMeshLocalization Country;

        [SerializeField]
        private TextMeshLocalization Trophies;

        [SerializeField]
        private TextMeshLocalization Games;

        [SerializeField]
        private TextMeshLocalization Win;

        [SerializeField]
        private TextMeshLocalization FriendsAll;

        [SerializeField]
        private TextMeshLocalization FriendsOnline;

        [SerializeField]
        private tk2dSprite Flag;

        [SerializeField]
        private tk2dButton changeAvatarButton;

        [SerializeField] private ProfileAvatarUIObject avatar;

        private void Start()
        {
            PlayerData.Instance.SwagPointsChange += SwagPointsChange;
            PlayerData.Instance.SoftCurrencyChange += SoftCurrencyChange;
            PlayerData.Instance.HardCurrencyChange += HardCurrencyChange;
            PlayerData.Instance.NameChange += NameChange;
            PlayerData.Instance.CountryChange += CounryChange;

            NameChange(PlayerData.Instance.GetName());
            SwagPointsChange(PlayerData.Instance.GetSwagPoints());
            SoftCurrencyChange(PlayerData.Instance.GetSoftCurrency());
            HardCurrencyChange(PlayerData.Instance.GetHardCurrency());
            GamesChange(PlayerData.Instance.GetGames());
            WinChange(PlayerData.Instance.GetWin(), PlayerData.Instance.GetGames());
            CounryChange(PlayerData.Instance.GetCountry());
            TrophiesChange(PlayerData.Instance.GetTrophies());
            PlayTimeChange(PlayerData.Instance.GetPlayTimeInWeeks());

            // Used when the inspector field is empty: finds the button by its scene object name.
            if(changeAvatarButton == null)
                changeAvatarButton = GameObject.Find("Change-Avatar-Button").GetComponent<tk2dButton>();
            changeAvatarButton.ButtonPressedEvent += OnChangeAvatarButtonClick;
            
            FriendsDataChange(PlayerData.Instance.GetAllFriends().Count, PlayerData.Instance.GetOnlineFriends());
        }

        private void OnDestroy()
        {
            PlayerData.Instance.SwagPointsChange -= SwagPointsChange;
            PlayerData.Instance.SoftCurrencyChange -= SoftCurrencyChange;
            PlayerData.Instance.HardCurrencyChange -= HardCurrencyChange;
            PlayerData.Instance.NameChange -= NameChange;
            PlayerData.Instance.CountryChange -= CounryChange;

            // Guarded because the button field can still be null here.
            if (changeAvatarButton != null)
            {
                changeAvatarButton.ButtonPressedEvent -= OnChangeAvatarButtonClick;
            }
        }

        protected override void Open()
        {
            // Runs on every open, after the base class has already activated the object.
            avatar.AvatarRequest(PlayerData.Instance.GetId());
        }

        #region Local Metods

        private void OpenFriendWindow()
        {
            // MM is set by Window.OpenWindow only in the main menu scene. This method and the page
            // buttons below rely on the window having been opened there.
            MM.OpenNewWindow(WindowsType.Friend);
        }

        private void CounryChange(Country country)
        {
            // The flag sprite is chosen by the country's enum name, so each Country value needs a
            // sprite with that exact name.
            Country.SetString(country, true);
            Flag.SetSprite(country.ToString());
        }

        private void NameChange(string name)
        {
            Name.SetString(name.ToUpper(), true);
        }

        private void SwagPointsChange(int swag, bool gained = false)
        {
            SwagPoints.SetString(swag, false);
        }

        private void SoftCurrencyChange(int soft, bool gained = false)
        {
            SoftCurrency.SetString(soft, false);
        }

        private void HardCurrencyChange(int hard, bool gained = false)
        {
            HardCurrency.SetString(hard, false);
        }

        private void PlayTimeChange(int time)
        {
            PlayTime.SetText(TextKeys.UP1, time, string.Empty);
        }

        private void GamesChange(int games)
        {
            Games.SetString(games, false);
        }

        /// <summary>
        /// The win rate is a percentage of games played. For example, 3 wins in 8 games gives 37.5,
        /// which the "####" format shows as "38%". Rates under 1 show "0%", and zero games skips
        /// the division entirely.
        /// </summary>
        private void WinChange(int wins, int games)
        {
            if (games != 0)
            {
                var valueWin = ((float) wins / (float) games) * 100f;
                Win.SetString((valueWin >= 1) ? string.Format("{0:####}%", valueWin) : "0%", false);
            }
            else
            {
                Win.SetString("0%", false);
            }
        }

        private void TrophiesChange(int trophies)
        {
            Trophies.SetString(trophies.ToString(), false);
        }
        
        private void FriendsDataChange(int count, int onlineCount)
        {
            FriendsAll.SetString(count, false);
            FriendsOnline.SetString(onlineCount, false);
        }

        private void ButtonStoreOpen(string name)
        {
            // Closes this window first, then opens the shop page, passing the name along.
            CloseWindow();
            MM.OpenNewPage(Tarneeb.Enums.PageType.Shop,name);
        }

        private void ButtonCustomizeOpen()
        {
            CloseWindow();
            MM.OpenNewPage(Tarneeb.Enums.PageType.Customize);
        }
        
        #region Avatar
        
        /// <summary>
        /// Creates a manager object when none exists yet. The next line relies on Instance being
        /// available straight after that object is constructed.
        /// </summary>
        private void OnChangeAvatarButtonClick(tk2dButton button)
        {
            if (ProfileAvatarManager.Instance == null)
            {
                new GameObject("AvatarPictureManager", typeof(ProfileAvatarManager));
            }
            
            ProfileAvatarManager.Instance.SetPlayerAvatar(PlayerData.Instance.GetId());
        }

        #endregion Avatar
        #endregion Local Metods
    }
}
