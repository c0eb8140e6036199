/*
 * Shows one achievement chain as a menu card, with progress, stars and reward, and lets the player
 * claim the reward or share it on Facebook. SetData stores the chain and calls CheckData, which
 * reads the current achievement and redraws the whole card. Claiming and sharing both read
 * currentAch or the displayed text, so CheckData must have run first. A claim goes to the server,
 * and only its callback credits the player and calls CheckData again, so the card moves on to the
 * chain's next achievement.
 */
using Tarneeb.Animations;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.Facebook;
using Tarneeb.Localization;
using Tarneeb.Notification;
using Tarneeb.Server;
using Tarneeb.Utils;
using UnityEngine;

namespace Tarneeb.MainMenu {
    public class AchievementsItem : MonoBehaviour {
        [SerializeField]
        private TextMeshLocalization title;
        [SerializeField]
        private TextMeshLocalization description;
        [SerializeField]
        private TextMeshLocalization countDescription;
        [SerializeField]
        private tk2dSprite[] stars;
        [SerializeField]
        private GameObject prize;
        [SerializeField]
        private tk2dSlicedSprite bar;
        [SerializeField]
        private GameObject claimButton;

        [SerializeField]
        private tk2dButton _facebookShareButton;

        [SerializeField]
        private AchievementsRecievedNotifier AchievementsRecieved;

        [SerializeField]
        private FacebookMenu _facebookMenu;

        private AchievementsData currentAch;

        private GrandAchievementsData grandAchievements;
        /// <summary>
        /// Bar width range in sprite units: even zero progress draws 20 wide, and a full or
        /// finished chain draws 700.
        /// </summary>
        private const float minBarLength = 20f;
        private const float maxBarLength = 700f;
        private void OnEnable()
        {
            if (_facebookMenu == null)
            {
                _facebookMenu = GameObject.FindGameObjectWithTag("MainMenuController").GetComponent<FacebookMenu>();
            }
            if (_facebookShareButton == null)
            {
                _facebookShareButton = transform.FindChild("Sharing").GetComponent<tk2dButton>();
            }

            // Removing before adding keeps exactly one subscription when the object is disabled
            // and enabled again.
            _facebookShareButton.ButtonDownEvent -= OnFacebookShareButtonDown;
            _facebookShareButton.ButtonDownEvent += OnFacebookShareButtonDown; 
        }

        private void OnDestroy()
        {
            if (_facebookShareButton == null)
            {
                _facebookShareButton = transform.FindChild("Sharing").GetComponent<tk2dButton>();
            }

            _facebookShareButton.ButtonDownEvent -= OnFacebookShareButtonDown; 
        }

        public void SetData(GrandAchievementsData ach) {
            grandAchievements = ach;
            CheckData();
        }

        public void CheckData() {
            gameObject.SetActive(true);
            // Hidden first, so it reappears only when this pass finds the target met.
            claimButton.SetActive(false);
            currentAch = grandAchievements.GetCurrentAchievement();
            title.SetText(currentAch.title);
            description.SetText(currentAch.description, GetDataForDescription(currentAch.target));
            ShowStars(grandAchievements);
            // A step above 2 is treated as a finished chain, with fixed text, no prize and a full
            // bar; steps 0 to 2 show live progress.
            if (grandAchievements.step > 2) {
                countDescription.SetText(TextKeys.NotW9);
                prize.SetActive(false);
                bar.dimensions = new Vector2(maxBarLength, bar.dimensions.y);
            }
            else {               
                // Progress is clamped to 0..target and the number order depends on language:
                // progress 4 of target 10 gives "4 / 10" in English and "10 / 4" otherwise.
                string str = LanguageManager.instance.CurrentLanguage == LanguagesEnums.EN ? string.Format("{0} / {1}", Mathf.Clamp(grandAchievements.progress, 0, currentAch.target), currentAch.target) : string.Format("{1} / {0}", Mathf.Clamp(grandAchievements.progress, 0, currentAch.target), currentAch.target);
                countDescription.SetString(str, false);
                prize.transform.GetChild(0).GetComponent<TextMeshLocalization>().SetString(currentAch.reward, false);
                // The computed length is clamped into 20..700, so a tiny or oversized result still
                // draws a visible bar inside the frame.
                bar.dimensions = new Vector2(Mathf.Clamp(BarsLengthCalculation.GetBarsLength(maxBarLength, grandAchievements.progress, currentAch.target), minBarLength, maxBarLength), bar.dimensions.y);
                if (currentAch.target <= grandAchievements.progress) {
                    claimButton.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Three specific target values are replaced by fixed strings for the description, and the
        /// first gives an empty string in Arabic; every other target is passed as its digits.
        /// </summary>
        private string GetDataForDescription(int data) {
            switch (data) {
                case 9400 :
                    return LanguageManager.instance.CurrentLanguage == LanguagesEnums.AR ? string.Empty : "4";
                case 39650 :
                    return "5";
                case 109000 :
                    return "6";
                default :
                    return data.ToString();
            }
        }

        /// <summary>
        /// Stars light in order: step 2 with three stars gives white, white, black. Any lit star
        /// also enables the share button's collider and hides its mask; step 0 leaves the button as
        /// it was.
        /// </summary>
        private void ShowStars(GrandAchievementsData ach) {
            int cnt = 0;
            foreach (var item in stars) {
                if (cnt < ach.step) {
                    item.color = Color.white;
                    _facebookShareButton.GetComponent<BoxCollider>().enabled = true;
                    Transform mask = _facebookShareButton.transform.FindChild("mask");
                    if (mask != null)
                    {
                        mask.gameObject.SetActive(false);
                    }
                }
                else {
                    item.color = Color.black;                   
                }
                cnt++;
            }
        }

        private void ClaimReward() {
            ServerData.Instance.ClaimAchievements(currentAch.key, new System.Action(ClaimResponse));
            AchievementsRecieved.Check_count();
        }

        /// <summary>
        /// The achievement is marked done and the reward added locally only after the server
        /// replies; CheckData then switches the card to the next achievement.
        /// </summary>
        private void ClaimResponse() {
            PlayerData.Instance.AchieveAchievements(currentAch.key);
            PlayerData.Instance.ChangeHardCurrency(currentAch.reward);
            CheckData();
            AnimController.Instance.ShowDiamonds(currentAch.reward, TextKeys.st19);
        }

        private void OnFacebookShareButtonDown(tk2dButton button)
        {
            // Both share titles embed the title text currently on screen; English players get the
            // English one, and all other languages get the Arabic one.
            string titleAchievementArString = string.Format("{0} لقد حققت الانجاز التالي", title.GetTextMesh().text);
            string titleAchievementEngString = string.Format("I just completed {0} Achievement",title.GetTextMesh().text);
            string titleAchievementString = LanguageManager.instance.CurrentLanguage == LanguagesEnums.EN ? titleAchievementEngString : titleAchievementArString;
            string descriptionAchievementString = description.GetTextMesh().text;
            _facebookMenu.ShareAchievement(titleAchievementString, descriptionAchievementString );
        }
    }
}
