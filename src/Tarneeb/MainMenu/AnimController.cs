using Tarneeb.Enums;
using Tarneeb.Localization;
using UnityEngine;

namespace Tarneeb.Animations
{
    /// <summary>
    /// Reward pop-up of the main menu: an icon, the amount and the reason text, hidden again after
    /// ShowTime seconds. A new reward replaces the one on screen.
    /// </summary>
    public class AnimController : MonoBehaviour
    {
        public static AnimController Instance;

        [SerializeField]
        private tk2dSprite icon;

        [SerializeField]
        private TextMeshLocalization amount;

        [SerializeField]
        private TextMeshLocalization description;

        private const float ShowTime = 2f;

        void Awake()
        {
            Instance = this;
            Hide();
        }

        public void ShowCoins(int count, TextKeys text)
        {
            Show("SoftVerySmall", "+" + count, text);
        }

        public void ShowDiamonds(int count, TextKeys text)
        {
            Show("HardVerySmall", "+" + count, text);
        }

        /// <summary>
        /// A video gives one power-up; its sprite is named after it (PW0...).
        /// </summary>
        public void ShowPowerUp(PowerUp powerUp)
        {
            Show(powerUp.ToString(), "+1", TextKeys.None);
        }

        /// <summary>
        /// The booster's sprite is named after it (BE1...).
        /// </summary>
        public void ShowBooster(Boosters booster)
        {
            Show(booster.ToString(), string.Empty, TextKeys.None);
        }

        private void Show(string spriteName, string count, TextKeys text)
        {
            CancelInvoke("Hide");
            SetVisible(true);
            icon.SetSprite(spriteName);
            amount.SetString(count, false);
            if (text == TextKeys.None)
            {
                description.SetString(string.Empty);
            }
            else
            {
                description.SetText(text);
            }
            Invoke("Hide", ShowTime);
        }

        private void Hide()
        {
            SetVisible(false);
        }

        private void SetVisible(bool visible)
        {
            icon.gameObject.SetActive(visible);
            amount.gameObject.SetActive(visible);
            description.gameObject.SetActive(visible);
        }
    }
}
