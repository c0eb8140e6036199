/*
 * Shows one game table's icons, name, reward and entry fee, and switches between an unlocked (On)
 * and a locked (Off) look depending on the player's swag points. SetData fills the visuals for a
 * table id and stores it in TableKey, which every later lookup reads. Each time the object is
 * enabled, a coroutine waits 0.1 seconds and then calls StartOpen, a virtual hook that is empty
 * here. CheckTable picks the On/Off state, records the swag shortfall and sizes the progress bar.
 * NoSwag and ShowNotWindow raise local error dialogs whose answers open the customize or shop page
 * or request a rewarded video.
 */
using System.Collections;
using Tarneeb.Ads;
using Tarneeb.Constant;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.Error;
using Tarneeb.Localization;
using Tarneeb.Utils;
using UnityEngine;

namespace Tarneeb.MainMenu {
    public class ShowTable : MonoBehaviour {
        [SerializeField]
        protected MainMenuController MM;
        [SerializeField]
        protected tk2dSprite[] MainIcon;
        [SerializeField]
        protected tk2dSprite TitleIcon;
        [SerializeField]
        protected TextMeshLocalization Title;
        [SerializeField]
        protected TextMeshLocalization Reward;
        [SerializeField]
        protected TextMeshLocalization EntryFee;
        [SerializeField]
        protected TextMeshLocalization NotEnoughSwag;
        [SerializeField]
        protected GameObject On;
        [SerializeField]
        protected GameObject Off;
        [SerializeField]
        protected tk2dSlicedSprite Bar;
        [SerializeField]
        protected GameTables TableKey = GameTables.None;
        /// <summary>
        /// Bounds for the bar width, in the sliced sprite's dimension units.
        /// </summary>
        protected const float MaxBarLength = 331f;
        protected const float MinBarLength = 25f;
        protected int[] AllScore = new int[] {
            21,
            31,
            61
        };
        /// <summary>
        /// Set by CheckTable as requirement minus current points, so it is negative when the player
        /// already has enough; NoSwag reads it, so CheckTable should run first.
        /// </summary>
        protected int swagNeeded;

        public void SetData(GameTables tableID)
        {
            TableKey = tableID;
            MainIcon[0].SetSprite(TableKey.ToString());
            MainIcon[1].SetSprite(TableKey.ToString());
            // The title sprite name is the enum name plus a "T" suffix, for example Turbo gives
            // "TurboT".
            TitleIcon.SetSprite(string.Format("{0}{1}", TableKey, "T"));
            Title.SetText(GameData.Instance.GetTableName(TableKey));
            Reward.SetString(GameData.Instance.GetTableReward(TableKey), false);
            EntryFee.SetString(GameData.Instance.GetTableEntryFee(TableKey), false);
        }

        private void OnEnable()
        {
            // Runs on every enable, not only the first, so the panel refreshes each time it is
            // shown.
            StartCoroutine(Enable());
        }

        private IEnumerator Enable()
        {
            yield return new WaitForSeconds(0.1f);
            StartOpen();
        }

        protected virtual void StartOpen()
        {
        }

        protected void CheckTable()
        {
            // Equal points count as unlocked, because the comparison is >=.
            NewTableStatus(PlayerData.Instance.GetSwagPoints() >= GameData.Instance.GetTableSwagNeed(TableKey));
            // For example, a requirement of 500 with 320 points gives 180.
            swagNeeded = GameData.Instance.GetTableSwagNeed(TableKey) - PlayerData.Instance.GetSwagPoints();
            // NewTableStatus has just set Off, so this is true only for a locked table.
            if (Off.activeSelf) {
                NotEnoughSwag.SetText(TextKeys.CT8, swagNeeded, string.Empty);
                // The clamp keeps the bar between 25 and 331 wide, so a player with zero points
                // still sees a stub; the height is left unchanged.
                Bar.dimensions = new Vector2(Mathf.Clamp(BarsLengthCalculation.GetBarsLength(MaxBarLength, PlayerData.Instance.GetSwagPoints(), GameData.Instance.GetTableSwagNeed(TableKey)), MinBarLength, MaxBarLength), Bar.dimensions.y);
            }
        }

        protected void NewTableStatus(bool on)
        {
            On.SetActive(on);
            Off.SetActive(!on);
        }

        protected void NoSwag()
        {
            // Only answer 1 opens the customize page; every other answer closes the dialog without
            // action.
            ErrorParser.Instance.SetLocalError(102, swagNeeded, delegate (int ErrorCode, int response) {
                if (response != 1)
                {
                    return;
                }
                MM.OpenNewPage(PageType.Customize, new object[0]);
                return;
            });
        }

        protected void ShowNotWindow()
        {
            // Fee minus current soft currency.
            int missingCoins = GameData.Instance.GetTableEntryFee(TableKey) - PlayerData.Instance.GetSoftCurrency();
            // The Turbo table uses error 1001 and the InsufficientCoins video, while every other
            // table uses error 100 and the FreeCoins video with a fixed 125.
            if (TableKey == GameTables.Turbo)
            {
                ErrorParser.Instance.SetLocalError(1001, missingCoins, delegate (int errorCode, int response) {
                    if (response == 1)
                    {
                        MM.OpenNewPage(PageType.Shop, new object[]
                        {
                            Const.ShopTypeSoft
                        });
                        return;
                    }
                    if (response == 0)
                    {
                        // The shortfall is recomputed when the player answers, so it reflects the
                        // balance at that moment rather than missingCoins.
                        AdsController.instance.RequestRewardedVideo(VideoAdsType.InsufficientCoins, null, new object[]
                        {
                            GameData.Instance.GetTableEntryFee(TableKey) - PlayerData.Instance.GetSoftCurrency()
                        });
                    }
                    return;
                });
            }
            else
            {
                ErrorParser.Instance.SetLocalError(100, missingCoins, delegate (int errorCode, int response) {
                    if (response == 1)
                    {
                        MM.OpenNewPage(PageType.Shop, new object[]
                        {
                            Const.ShopTypeSoft
                        });
                        return;
                    }
                    if (response == 0)
                    {
                        AdsController.instance.RequestRewardedVideo(VideoAdsType.FreeCoins, null, new object[]
                        {
                            125
                        });
                    }
                    return;
                });
            }
        }

        public GameTables GetTableId()
        {
            return TableKey;
        }

        /// <summary>
        /// Callers can check this object's active state to learn whether the table is locked.
        /// </summary>
        public GameObject GetButtonOff()
        {
            return Off;
        }
    }
}
