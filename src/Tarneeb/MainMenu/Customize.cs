/*
 * Tracks what a player's pending outfit and booster choices would cost and buys them through the
 * server. Change events from the customization and player data feed AddData, which keeps one price
 * slot per category in AllSoft, AllHard and AllSwag, plus running totals shown on screen.
 * PutOnNewCloting checks those totals against the player's balances, then sends the clothing
 * request first and the booster request only after the clothing request succeeds. The booster's
 * price is therefore deducted in BoosterBuyState and the rest in BuyState. Closing goes through
 * PageClose, which may ask for confirmation and returns false, so the page is left through
 * MM.ReopenPage once the purchase or cancellation finishes.
 */
using System.Collections.Generic;
using UnityEngine;
using Tarneeb.Enums;
using GameSparks.Api.Responses;
using Tarneeb.Error;
using System;
using Tarneeb.Data;
using Tarneeb.Constant;
using Tarneeb.Notification;
using Tarneeb.Localization;
using TMPro;
using Tarneeb.Server;
using Tarneeb.Ads;


namespace Tarneeb.MainMenu
{
    public class Customize : Page
    {
        #region SerializeFields

        [SerializeField]
        TextMeshLocalization SoftCurrency;

        [SerializeField]
        TextMeshLocalization HardCurrency;

        [SerializeField]
        TextMeshLocalization SwagPoints;

        [SerializeField]
        TextMeshPro EX;

        [SerializeField]
        TextMeshPro Soft;

        [SerializeField]
        TextMeshPro Time;

        #endregion

        #region Vars

        /// <summary>
        /// Local error codes handed to ErrorParser when a balance is too low; ErrorResponse gets
        /// them back and uses them to choose which shop tab to open.
        /// </summary>
        const int CoinBuyError = 100;

        const int GemBuyError = 101;

        /// <summary>
        /// Running sums of the slot arrays below. AddData subtracts a slot's old price before
        /// writing its new one, so changing the item in one category replaces that category's price
        /// instead of adding to it.
        /// </summary>
        int TotalSoft;

        int TotalHard;

        int TotalSwag;

        /// <summary>
        /// One price per category: 0 hair, 1 face, 2 top, 3 bottom, 4 shoes, 5 accessories, 6 hair
        /// color, 7 booster. An item that is already owned, or None, leaves its slot at zero.
        /// </summary>
        int[] AllSoft = new int[8];

        int[] AllHard = new int[8];

        int[] AllSwag = new int[8];

        /// <summary>
        /// Set when the booster on show is the one already active, so Update overwrites Time.text
        /// with the live remaining time.
        /// </summary>
        bool ShowTime;

        /// <summary>
        /// Remembers whether the current purchase was started by closing, so the asynchronous
        /// callbacks know to call MM.ReopenPage when they finish.
        /// </summary>
        bool CloseOrNo;

        /// <summary>
        /// True while a server request is pending; PutOnNewCloting ignores calls until it is
        /// cleared.
        /// </summary>
        bool Block;

        #endregion

        #region Setup

        /// <summary>
        /// Subscriptions are paired with OnDisable so only a visible page prices changes; ClearData
        /// starts each visit with empty totals.
        /// </summary>
        void OnEnable()
        {
            PlayerCustomizationData.Instance.NewHairs += NewHair;
            PlayerCustomizationData.Instance.NewFace += NewFace;
            PlayerCustomizationData.Instance.NewTop += NewTop;
            PlayerCustomizationData.Instance.NewBottom += NewBottom;
            PlayerCustomizationData.Instance.NewShoes += NewShoes;
            PlayerCustomizationData.Instance.NewAccessories += NewAccessories;
            PlayerCustomizationData.Instance.NewHairColor += NewHairColor;
            PlayerData.Instance.BoosterChange += NewBooster;
            CustomizationPanel.BoosterInfoShow += ShowBoosterInfo;
            ClearData();
        }

        void OnDisable()
        {
            PlayerCustomizationData.Instance.NewHairs -= NewHair;
            PlayerCustomizationData.Instance.NewFace -= NewFace;
            PlayerCustomizationData.Instance.NewTop -= NewTop;
            PlayerCustomizationData.Instance.NewBottom -= NewBottom;
            PlayerCustomizationData.Instance.NewShoes -= NewShoes;
            PlayerCustomizationData.Instance.NewAccessories -= NewAccessories;
            PlayerCustomizationData.Instance.NewHairColor -= NewHairColor;
            PlayerData.Instance.BoosterChange -= NewBooster;
            CustomizationPanel.BoosterInfoShow -= ShowBoosterInfo;
        }

        #endregion

        #region UI

        /// <summary>
        /// Called with true just before each server request and with false first thing in each
        /// response callback, so the page is locked exactly while a request is pending.
        /// </summary>
        void BlockUI(bool block)
        {
            CustomizationItem.Block = block;
            Block = block;
        }

        /// <summary>
        /// Switches the summary between swag points for clothing and stats for boosters. In booster
        /// mode it prices a booster through NewBooster: the wanted booster if one is chosen,
        /// otherwise the active one, otherwise None, which zeroes slot 7 and resets the stat texts.
        /// </summary>
        void ShowBoosterInfo(bool booster)
        {
            if (booster)
            {
                SwagPoints.transform.parent.gameObject.SetActive(false);
                EX.transform.parent.gameObject.SetActive(true);
                Soft.transform.parent.gameObject.SetActive(true);
                Time.transform.parent.gameObject.SetActive(true);

                if (PlayerData.Instance.GetWantedBooster() == Boosters.None && PlayerData.Instance.GetBooster() == Boosters.None)
                {
                    NewBooster(Boosters.None);
                }
                else if (PlayerData.Instance.GetWantedBooster() != Boosters.None)
                {
                    NewBooster(PlayerData.Instance.GetWantedBooster());
                }
                else if (PlayerData.Instance.GetBooster() != Boosters.None)
                {
                    NewBooster(PlayerData.Instance.GetBooster());
                }
            }
            else
            {
                SwagPoints.transform.parent.gameObject.SetActive(true);
                EX.transform.parent.gameObject.SetActive(false);
                Soft.transform.parent.gameObject.SetActive(false);
                Time.transform.parent.gameObject.SetActive(false);
            }
        }

        #endregion

        #region Validetions

        /// <summary>
        /// PageClose and AfterNotWindowAction pass the literal "Close". Both balance checks run
        /// before any request, and the shortfall goes with the error: TotalSoft 500 against 320
        /// coins reports 180.
        /// </summary>
        void PutOnNewCloting(string close)
        {
            if (Block)
            {
                return;
            }

            if (TotalSoft > PlayerData.Instance.GetSoftCurrency())
            {
                ErrorParser.Instance.SetLocalError(CoinBuyError, TotalSoft - PlayerData.Instance.GetSoftCurrency(), ErrorResponse);
                return;
            }

            if (TotalHard > PlayerData.Instance.GetHardCurrency())
            {
                ErrorParser.Instance.SetLocalError(GemBuyError, TotalHard - PlayerData.Instance.GetHardCurrency(), ErrorResponse);
                return;
            }

            CloseOrNo = close == "Close";

            //send a list if you need to buy and sent secarate request for booster
            if (PlayerCustomizationData.Instance.GetAllNewItems().Count != 0)
            {
                ServerData.Instance.SendNewCustomizationRequest(PlayerCustomizationData.Instance.GetAllNewItems() as List<string>, BuyState);
                BlockUI(true);

            }
            else
            {
                // Nothing new to dress, so only a chosen booster can still need buying.
                if (PlayerData.Instance.GetWantedBooster() != Boosters.None)
                {
                    TryByBooster();
                }
                else
                {
                    if (CloseOrNo)
                    {
                        // Nothing to buy, so control goes straight back through MM.ReopenPage.
                        MM.ReopenPage();
                    }
                }
            }
        }

        /// <summary>
        /// Handles the clothing purchase reply. The booster slot (last index, 7) is left out of the
        /// deduction because that price is charged only after the booster request succeeds: with
        /// TotalSoft 500 and AllSoft[7] 200, 300 coins come off here and 200 come off in
        /// BoosterBuyState.
        /// </summary>
        void BuyState(LogEventResponse response)
        {
            BlockUI(false);

            if (!response.HasErrors)
            {
                PlayerData.Instance.ChangeSoftCurrency(-(TotalSoft - AllSoft[AllSoft.Length - 1]));
                PlayerData.Instance.ChangeHardCurrency(-(TotalHard - AllHard[AllHard.Length - 1]));
                PlayerCustomizationData.Instance.AddAllDressedClothing();
                // Swag comes only from clothing, because booster pricing never writes AllSwag.
                PlayerData.Instance.ChangeSwagPoints(TotalSwag);
                CustomizationItem.ChangeBG();

                // ClearData is skipped on the booster path so that slot 7's price is still there
                // when BoosterBuyState needs it.
                if (PlayerData.Instance.GetWantedBooster() == Boosters.None)
                {
                    ClearData();

                    if (CloseOrNo)
                    {
                        MM.ReopenPage();
                    }
                }
                else
                {//here onlly if you need to buy soming with booster so alwase try ey BOOSTER !Careful
                    TryByBooster();
                }
            }
            else
            {
                // ErrorParser reports back through ErrorResponse.
                ErrorParser.Instance.SetServerError(response, ErrorResponse);
            }
        }

        /// <summary>
        /// Shared by PutOnNewCloting, when there is no clothing to buy, and by BuyState, after the
        /// clothing has been bought.
        /// </summary>
        void TryByBooster()
        {
            BlockUI(true);
            ServerData.Instance.SendNewBoosterRequest(PlayerData.Instance.GetWantedBooster(), BoosterBuyState);
        }


        /// <summary>
        /// Handles the booster reply. The price is deducted only when the tutorial booster entry is
        /// nonzero, which matches AddData, where a booster is charged only once that entry is above
        /// zero.
        /// </summary>
        void BoosterBuyState(LogEventResponse response)
        {
            BlockUI(false);

            if (!response.HasErrors)
            {
                if (PlayerData.Instance.GetmyTutorialData()[TutorialKey.Booster] != 0)
                {
                    PlayerData.Instance.ChangeSoftCurrency(-AllSoft[AllSoft.Length - 1]);
                    PlayerData.Instance.ChangeHardCurrency(-AllHard[AllHard.Length - 1]);
                }

                PlayerData.Instance.SetBooster(PlayerData.Instance.GetWantedBooster().ToString());
                // GetTimeBoost is in hours and server time is in milliseconds, so a 2 hour booster
                // ends 2 × 60 × 60 × 1000 = 7,200,000 ms after now.
                PlayerData.Instance.SetBoosterEndTime(ServerTime.GetServerTime() + GameData.Instance.GetTimeBoost(PlayerData.Instance.GetBooster()) * 60 * 60 * 1000);

                CustomizationItem.ChangeBG();
                ClearData();

                if (CloseOrNo)
                {
                    MM.ReopenPage();
                }
            }
            else
            {
                ErrorParser.Instance.SetServerError(response, ErrorResponse);
            }
        }

        /// <summary>
        /// A response of 1 drops the pending choices and opens the shop tab for the coin or gem
        /// error; a server error code matching neither only resets the choices. A response of 0
        /// requests a free-coins rewarded video. Other values do nothing.
        /// </summary>
        void ErrorResponse(int errorCode, int response)
        {
            if (response == 1)
            {
                ResetCustomization();

                if (errorCode == CoinBuyError)
                {
                    MM.OpenNewPage(PageType.Shop, Const.ShopTypeSoft);
                }
                else if (errorCode == GemBuyError)
                {
                    MM.OpenNewPage(PageType.Shop, Const.ShopTypeHard);
                }
            }
            else if (response == 0)
            {
                AdsController.instance.RequestRewardedVideo(Tarneeb.Enums.VideoAdsType.FreeCoins, null, 125);
            }

        }

        void ResetCustomization()
        {
            PlayerData.Instance.SetWantedBooster(Boosters.None.ToString());
            PlayerCustomizationData.Instance.RemoveAllDressedClothing();
        }

        /// <summary>
        /// Returns true only when nothing new is dressed. Otherwise the page stays open and is left
        /// later through MM.ReopenPage. Items whose totals are both zero are saved without asking;
        /// priced items need confirmation first.
        /// </summary>
        public override bool PageClose()
        {
            PlayerData.Instance.SetWantedBooster(Boosters.None.ToString());

            if (PlayerCustomizationData.Instance.GetAllNewItems().Count == 0)
            {
                gameObject.SetActive(false);
                return true;
            }

            if (TotalSoft != 0 || TotalHard != 0)
            {
                NotificationData notificationWindow = new NotificationData();
                notificationWindow.SetTitleKey(TextKeys.NotW15);
                notificationWindow.SetDescription(TextKeys.NotW16);
                notificationWindow.SetButtons(new int[] { 0, 1 });
                notificationWindow.SetNextAction(AfterNotWindowAction);

                NotifacationMeneger.Instance.ShowNotification(notificationWindow);
            }
            else
            {
                PutOnNewCloting("Close");
            }

            return false;
        }

        /// <summary>
        /// A response of 1 confirms and buys before closing; any other answer discards the choices
        /// and leaves through MM.ReopenPage.
        /// </summary>
        void AfterNotWindowAction(int response)
        {
            if (response == 1)
            {
                PutOnNewCloting("Close");
            }
            else
            {
                ResetCustomization();
                MM.ReopenPage();
            }
        }

        #endregion

        #region Adding
        //ADD if item is bought OR not
        void NewHair(Hairs id)
        {
            // Each category handler maps an item that is already owned to None, so AddData zeroes
            // that slot instead of charging for the item again.
            AddData(0, CheckIfBought(PlayerCustomizationData.Instance.GetAllHairs(), id) ? Hairs.None : id);
        }

        void NewFace(Faces id)
        {
            AddData(1, CheckIfBought(PlayerCustomizationData.Instance.GetAllFaces(), id) ? Faces.None : id);
        }

        void NewTop(Top id)
        {
            AddData(2, CheckIfBought(PlayerCustomizationData.Instance.GetAllTop(), id) ? Top.None : id);
        }

        void NewBottom(Bottom id)
        {
            AddData(3, CheckIfBought(PlayerCustomizationData.Instance.GetAllBottom(), id) ? Bottom.None : id);
        }

        void NewShoes(Shoes id)
        {
            AddData(4, CheckIfBought(PlayerCustomizationData.Instance.GetAllShoes(), id) ? Shoes.None : id);
        }

        void NewAccessories(Accessories id)
        {
            AddData(5, CheckIfBought(PlayerCustomizationData.Instance.GetAllAccessories(), id) ? Accessories.None : id);
        }

        void NewHairColor(HairsColors id)
        {
            AddData(6, CheckIfBought(PlayerCustomizationData.Instance.GetAllHairsColors(), id) ? HairsColors.None : id);
        }

        /// <summary>
        /// Boosters are not checked against owned items here; AddData compares them with the active
        /// booster instead.
        /// </summary>
        void NewBooster(Boosters id)
        {
            AddData(7, id == Boosters.None ? Boosters.None : id);
        }
        //ADD in all count
        void AddData<T>(int key, T id)
        {
            // The slot's previous price is removed first. A top at 50 swapped for one at 80 moves
            // TotalSoft from 50 to 80, not 130. Categories are told apart only by key, and None
            // only by the enum member's name.
            TotalSoft -= AllSoft[key];
            TotalHard -= AllHard[key];
            TotalSwag -= AllSwag[key];

            if (id.ToString() == "None")
            {
                AllSoft[key] = 0;
                AllHard[key] = 0;
                AllSwag[key] = 0;

                // Booster stat texts are reset even for clothing slots; they are visible only in
                // booster mode.
                EX.text = "+" + 0;
                Soft.text = "+" + 0;

                Time.text = "00:00:00";
            }
            else
            {
                if (id.GetType() == typeof(Boosters))
                {
                    EX.text = string.Format("+{0}%", GameData.Instance.GetXPBoost(id));
                    Soft.text = string.Format("+{0}%", GameData.Instance.GetSoftBoost(id));

                    // The active booster costs nothing again and shows its live countdown instead
                    // of its duration.
                    if (id.ToString() == PlayerData.Instance.GetBooster().ToString())
                    {
                        AllSoft[key] = 0;
                        AllHard[key] = 0;
                        ShowTime = true;
                    }
                    else
                    {
                        //becose first booster in TUTORIAL is free
                        if (PlayerData.Instance.GetmyTutorialData()[TutorialKey.Booster] > 0)
                        {
                            AllSoft[key] = GameData.Instance.GetSoftPrise(id);
                            AllHard[key] = GameData.Instance.GetHardPrise(id);
                            TotalSoft += AllSoft[key];
                            TotalHard += AllHard[key];
                        }
                        else
                        {
                            // While the tutorial entry is not above zero, the booster is left
                            // unpriced and tutorial data is requested from the server.
                            ServerData.Instance.GetDataTutorial();
                        }

                        // All hours are shown, so a duration of a day or more reads 24 or more.
                        TimeSpan timeSpan = TimeSpan.FromHours(GameData.Instance.GetTimeBoost(id));
                        // For example, 1.5 hours gives 01:30:00.
                        Time.text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds);
                        ShowTime = false;
                    }
                }
                else
                {
                    // Clothing adds its coin, gem and swag prices together.
                    AllSoft[key] = GameData.Instance.GetSoftPrise(id);
                    AllHard[key] = GameData.Instance.GetHardPrise(id);
                    AllSwag[key] = GameData.Instance.GetSwag(id);
                    TotalSoft += AllSoft[key];
                    TotalHard += AllHard[key];
                    TotalSwag += AllSwag[key];
                }
            }

            ShowData(SoftCurrency, TotalSoft);
            ShowData(HardCurrency, TotalHard);
            ShowData(SwagPoints, TotalSwag);
        }
        //cheek if item owned
        bool CheckIfBought<T>(List<T> list, T value)
        {
            return list.Contains(value);
        }

        void ShowData(TextMeshLocalization textMesh, int number)
        {
            textMesh.SetString(number, false);
        }

        /// <summary>
        /// Zeroes the totals, the on-screen sums and all eight slots; the booster stat texts and
        /// ShowTime are left as they are.
        /// </summary>
        void ClearData()
        {
            TotalSoft = 0;
            TotalHard = 0;
            TotalSwag = 0;
            ShowData(SoftCurrency, TotalSoft);
            ShowData(HardCurrency, TotalHard);
            ShowData(SwagPoints, TotalSwag);
            ClearArray(AllSoft);
            ClearArray(AllHard);
            ClearArray(AllSwag);
        }

        void ClearArray(int[] arr)
        {
            for (int i = 0; i < arr.Length; i++)
            {
                arr[i] = 0;
            }
        }

        #endregion

        #region Timer

        /// <summary>
        /// Runs the countdown only while ShowTime is set; GetBoosterLeftTime is read as
        /// milliseconds.
        /// </summary>
        void Update()
        {
            if (ShowTime)
            {
                // All hours, minutes and seconds, so a day or more left reads 24 hours or more.
                var timeSpan = TimeSpan.FromMilliseconds(ServerTime.GetBoosterLeftTime());
                Time.text = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds);
            }
        }

        #endregion
    }
}
