/*
 * Runs all Fyber advertising for the game from one instance that persists across scenes. It starts
 * the SDK, listens to its ad callbacks and reacts to scene loads. A banner is requested when a
 * table scene opens and destroyed on return to the main menu. On that return it either grants a
 * pending power-up or may show an interstitial, with odds from a GameSparks config fetched ten
 * seconds after start. RequestRewardedVideo records the reward type and amount, and the result
 * reaches the stored NextAction as 1 for a video watched to the end and 0 otherwise. Game time is
 * paused while a video or interstitial plays.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using FyberPlugin;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using UnityEngine.Events;

using GameSparks.Core;
using GameSparks.Api;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

using Tarneeb.Analytics;
using Tarneeb.Notification;
using Tarneeb.Data;
using Tarneeb.Animations;
using Tarneeb.Utils;
using Tarneeb.Constant;
using Tarneeb.Enums;

using TextsData = Tarneeb.Data.TextData;

namespace Tarneeb.Ads
{
    public class AdsController : MonoBehaviour
    {
        #region VARIABLES
        /// <summary>
        /// Singleton set in Awake; other code reaches the controller through it.
        /// </summary>
        public static AdsController instance;
        /// <summary>
        /// Callback for the current rewarded video request. It gets 1 when the video was watched to
        /// the end and 0 when it was refused, unavailable, failed or closed early. Each new request
        /// overwrites it.
        /// </summary>
        public Action<int> NextAction;
        /// <summary>
        /// Weights read by AddBooster, stacked into consecutive ranges from 0 upward. If they total
        /// less than 100, rolls above the total match no range and the fallback BE1 is given.
        /// </summary>
        [SerializeField] private BoosterProbability[] boosterprob;
        /// <summary>
        /// Name of the last loaded scene. OnLevelLoaded reads it to tell that the main menu was
        /// reached from a table.
        /// </summary>
        private string previousscene = string.Empty;
        private BannerAd bannerAd;
        /// <summary>
        /// Interstitial that Fyber reported as available, held until TryShowInterstitial starts it.
        /// Cleared once started or when Fyber reports none available.
        /// </summary>
        private Ad interstitialAd;

        /// <summary>
        /// Set when a rewarded video finishes inside an ActivePhase scene. The power-up itself is
        /// granted on the next main menu load that follows a table scene.
        /// </summary>
        private bool powerupsRewarded;
        private VideoAdsType currentVideoAdsType;
        /// <summary>
        /// Reward amount saved by SaveData from the request's first parameter. It is granted when
        /// the video finishes and sent to Fyber as pub1.
        /// </summary>
        private int currentCoins;
        /// <summary>
        /// True from a rewarded video request until Fyber answers available or not available, so
        /// OnRequestFail can tell whether a video is still waiting.
        /// </summary>
        private bool videoRequested;

        //parameters from server config
        private int showInterstitial;
        /// <summary>
        /// Interstitial show rates for paying and non-paying players, as fractions such as 0.3 for
        /// 30%. Until GetAdsConfig succeeds these and showInterstitial stay 0, so
        /// TryShowInterstitial shows nothing.
        /// </summary>
        private float payer;
        private float nonPayer;
        private bool isPayer;
        private int freeBoostCount;
        #endregion

        #region PROPERTIES
        private int _freeCoinsCount;
        /// <summary>
        /// Number of free coin videos used today. The setter also writes each value to PlayerPrefs,
        /// so the daily count survives a restart.
        /// </summary>
        private int FreeCoinsCount
        {
            get { return _freeCoinsCount; }
            set
            {
                _freeCoinsCount = value;
                PlayerPrefs.SetInt("FreeCoinsCount", value);
            }
        }
        #endregion PROPERTIES

        #region MonoBehaviour
        private void Awake()
        {
            // A duplicate destroys itself and stops here, so Fyber is started only once.
            if (instance != null && instance != this)
            {
                Destroy(gameObject);
                return;
            }
            else
            {
                instance = this;
            }

            // Kept across scene loads, so the Fyber and sceneLoaded handlers stay attached for the
            // whole session.
            DontDestroyOnLoad(gameObject);

            Init();

        }

        public void Init()
        {
            Debug.Log(FyberLog("Init"));

            var appId = "YOUR_FYBER_APP_ID"; // Replace with your App Id
            Fyber
                              .With(appId)
                              .WithSecurityToken("YOUR_FYBER_SECURITY_TOKEN")
                              .WithManualPrecaching()
                              .Start();

        }

        private void Start()
        {
            // Handlers are attached here and detached in OnDestroy. A duplicate destroyed in Awake
            // never reaches Start, so only the kept instance subscribes, and the duplicate's
            // OnDestroy only removes handlers it never added.
            FyberCallback.AdAvailable += OnAdAvailable;
            FyberCallback.AdNotAvailable += OnAdNotAvailable;
            FyberCallback.AdStarted += OnAdStarted;
            FyberCallback.AdFinished += OnAdFinished;
            FyberCallback.VirtualCurrencySuccess += OnCurrencyResponse;
            FyberCallback.VirtualCurrencyError += OnCurrencyErrorResponse;
            FyberCallback.RequestFail += OnRequestFail;
            FyberCallback.NativeError += OnNativeExceptionReceivedFromSDK;


            SceneManager.sceneLoaded += OnLevelLoaded;
            StartCoroutine(GetAdsConfig());
        }
        private void OnDestroy()
        {
            FyberCallback.AdAvailable -= OnAdAvailable;
            FyberCallback.AdNotAvailable -= OnAdNotAvailable;
            FyberCallback.AdStarted -= OnAdStarted;
            FyberCallback.AdFinished -= OnAdFinished;
            FyberCallback.VirtualCurrencySuccess -= OnCurrencyResponse;
            FyberCallback.VirtualCurrencyError -= OnCurrencyErrorResponse;
            FyberCallback.RequestFail -= OnRequestFail;
            FyberCallback.NativeError -= OnNativeExceptionReceivedFromSDK;

            SceneManager.sceneLoaded -= OnLevelLoaded;
        }

        #endregion MonoBehaviour

        private IEnumerator GetAdsConfig()
        {
            // The config request is delayed ten seconds. On an error response the fields keep
            // their previous values, which leaves interstitials off if no config has arrived yet.
            yield return new WaitForSeconds(10f);
            new LogEventRequest().SetEventKey("adsConfig").Send((response) =>
            {
                if (!response.HasErrors)
                {
                    GSData adsConfig = response.ScriptData.GetGSData("adsConfig");
                    // Values come from the adsConfig object in the event's script data.
                    // showInterstitial must be exactly 1 for interstitials to be considered.
                    showInterstitial = adsConfig.GetInt("showInterstitial").Value;
                    payer = adsConfig.GetFloat("payer").Value;
                    nonPayer = adsConfig.GetFloat("nonPayer").Value;
                }
                else
                {
                    Debug.LogError("GetAdsConfig error:\n" + response.Errors.JSON.ToString());
                }
            });
        }

        /// <summary>
        /// Order matters: the main menu branch reads previousscene before it is overwritten at the
        /// end. For example, loading a table scene and then MainMenu destroys the banner, then
        /// grants the power-up if powerupsRewarded is set, or else tries an interstitial.
        /// </summary>
        private void OnLevelLoaded(Scene scene, LoadSceneMode mode)
        {
            if (scene.name == Const.SceneMainMenu)
            {
                DestroyBanner();
                // Uses Contains rather than equality, so any scene whose name contains
                // Const.ScenesTable counts as a table.
                if (previousscene.Contains(Const.ScenesTable))
                {
                    if (powerupsRewarded)
                    {
                        AddPowerUp();
                        // Cleared after granting, so each rewarded video in a table gives one
                        // power-up.
                        powerupsRewarded = false;
                    }
                    else
                    {
                        // An interstitial is tried only when no power-up was granted on this
                        // return.
                        TryShowInterstitial();
                    }
                }
            }
            if (scene.name.Contains(Const.ScenesTable))
            {
                RequestBanner();
                AnalyticsController.OpenTable(scene.name);
            }


            previousscene = scene.name;
        }

        private string FyberLog(string text)
        {
            return $"[FYBER] {text}";
        }

        public void TryShowInterstitial()
        {
            Debug.Log("TryShowInterstitial");

            // Requires the server flag and a tutorial value of at least 2 stored under the
            // AvatarQuick key.
            if (showInterstitial == 1 && PlayerData.Instance.GetmyTutorialData()[TutorialKey.AvatarQuick] >= 2)
            {
                // Range(1, 101) gives 1..100, so a rate of 0.3 shows for rolls 1..30, 30 in 100.
                int random = UnityEngine.Random.Range(1, 101);
                // Any purchase makes the payer rate apply. For example, payer 0.1 with a roll of
                // 15 shows nothing, while a non-payer rate of 0.3 would show the ad for the same
                // roll.
                if (random <= (PlayerData.Instance.GetPurchases() > 0 ? payer * 100 : nonPayer * 100))
                {
                    if (interstitialAd != null)
                    {
                        Debug.Log("ShowInterstitial");
                        interstitialAd.Start();
                        // Dropped after one use, so the next show needs a new interstitial;
                        // OnAdFinished requests one after each interstitial ends.
                        interstitialAd = null;
                    }
                    else
                    {
                        Debug.Log("Requesting Intertitial");
                        // With nothing cached this only requests an interstitial. OnAdAvailable
                        // stores it and a later call shows it, not this one.
                        InterstitialRequester.Create().Request();
                    }

                }
            }
        }

        /// <summary>
        /// NextAction gets 0 at once when the daily free coin limit refuses the request. Otherwise
        /// it gets its value later from OnAdNotAvailable, OnRequestFail or OnAdFinished.
        /// </summary>
        public void RequestRewardedVideo(VideoAdsType videoType, Action<int> nextAction, params object[] param)
        {
            if (SceneManager.GetActiveScene().name == Const.SceneMainMenu)
            {
                // In the main menu the mask is hidden again when the video becomes available, when
                // none is available, or when the free coin limit refuses the request.
                NotifacationMeneger.Instance.ShowMask();
            }


            NextAction = nextAction;

            // CheckFreeCoins counts this request toward today's limit as soon as it returns true,
            // before any video is shown.
            if (videoType == VideoAdsType.FreeCoins && !CheckFreeCoins())
            {
                NotifacationMeneger.Instance.HideMask();
                ActionHelper.CallAction(NextAction, 0);
                return;
            }

            SaveData(videoType, param);
            videoRequested = true;

            if (videoType == VideoAdsType.FreeCoins || videoType == VideoAdsType.InsufficientCoins)
            {
                // For coin rewards, the player id and the coin amount go to Fyber as the pub0 and
                // pub1 parameters. The cast succeeds because extras is created as a Dictionary.
                IDictionary<string, string> extras = new Dictionary<string, string>()
                {
                    {"pub0", PlayerData.Instance.GetId()},
                    {"pub1", currentCoins.ToString( )}
                };
                RewardedVideoRequester.Create()
                                      .AddParameters((Dictionary<string, string>)extras)
                                      .Request();
            }
            else
            {
                RewardedVideoRequester.Create()
                                      .Request();
            }

            AnalyticsController.WatchVideoClicked();
        }

        /// <summary>
        /// Each listed type reads the first parameter as an int, and a first argument that is not
        /// an int throws InvalidCastException. Other video types leave the previous currentCoins in
        /// place.
        /// </summary>
        private void SaveData(VideoAdsType videoType, params object[] param)
        {
            currentVideoAdsType = videoType;
            switch (videoType)
            {
                case VideoAdsType.InsufficientCoins:
                    currentCoins = param.Length > 0 ? (int)param[0] : 0;
                    break;
                case VideoAdsType.FreeCoins:
                    currentCoins = param.Length > 0 ? (int)param[0] : 0;
                    break;
                case VideoAdsType.FreeBoost:
                    currentCoins = param.Length > 0 ? (int)param[0] : 0;
                    break;
            }
        }


        //Callbacks

        void OnAdAvailable(Ad ad)
        {
            if (ad.AdFormat == AdFormat.BANNER)
            {
                bannerAd = (BannerAd)ad;
                SetElementsPosition();
                ShowBanner();
            }
            else if (ad.AdFormat == AdFormat.REWARDED_VIDEO)
            {
                // A rewarded video starts as soon as it is available. Clearing videoRequested
                // keeps a later request error from reporting failure for this video.
                videoRequested = false;
                ad.Start();
                if (SceneManager.GetActiveScene().name == Const.SceneMainMenu)
                {
                    NotifacationMeneger.Instance.HideMask();
                }
            }
            else if (ad.AdFormat == AdFormat.INTERSTITIAL)
            {
                // Interstitials are only cached here; TryShowInterstitial decides when to show
                // one.
                interstitialAd = ad;
            }
        }

        void OnAdNotAvailable(AdFormat adFormat)

        {
            switch (adFormat)
            {
                case AdFormat.INTERSTITIAL: interstitialAd = null; break;
                case AdFormat.BANNER: bannerAd = null; break;
                case AdFormat.REWARDED_VIDEO:
                    videoRequested = false;
                    if (SceneManager.GetActiveScene().name == Const.SceneMainMenu)
                    {
                        NotifacationMeneger.Instance.HideMask();
                    }
                    // Tells the caller right away that no reward will come.
                    ActionHelper.CallAction(NextAction, 0);
                    break;

            }
        }

        void OnAdStarted(Ad ad)
        {
            Debug.Log(FyberLog(ad + " was started"));

            if (ad.AdFormat == AdFormat.INTERSTITIAL)
            {
                // Also cleared on start, so a second TryShowInterstitial call cannot start the
                // same ad again.
                interstitialAd = null;
            }

            if (ad.AdFormat == AdFormat.REWARDED_VIDEO || ad.AdFormat == AdFormat.INTERSTITIAL)
            {
                // Game time is frozen here. OnAdFinished sets it back to 1 for every format,
                // whatever the scale was before.
                Time.timeScale = 0;
            }
        }

        void OnAdFinished(AdResult result)
        {
            Time.timeScale = 1;
            Debug.Log(FyberLog(result.AdFormat + " was finish"));
            // Only a result whose message is CLOSE_FINISHED is logged as a closed ad. For videos
            // it must also have status OK to count as a rewarded view.
            if (result.Message == "CLOSE_FINISHED")
            {
                AnalyticsController.AdClosed();
            }

            switch (result.AdFormat)
            {
                case AdFormat.INTERSTITIAL:
                    Debug.Log("Requesting Intertitial 1");
                    // A new interstitial is requested after each one ends, so one is usually
                    // cached for the next return from a table.
                    InterstitialRequester.Create().Request(); break;

                case AdFormat.REWARDED_VIDEO:
                    if ((result.Status == AdStatus.OK) && result.Message == "CLOSE_FINISHED")
                    {
                        // In the menu the reward is applied at once: coins for FreeCoins and
                        // InsufficientCoins, a weighted random booster for FreeBoost. In an
                        // ActivePhase scene only a flag is set, and the power-up waits for the
                        // menu.
                        if (SceneManager.GetActiveScene().name == "MainMenu")
                        {
                            if (currentVideoAdsType == VideoAdsType.FreeCoins || currentVideoAdsType == VideoAdsType.InsufficientCoins)
                            {
                                PlayerData.Instance.ChangeSoftCurrency(currentCoins);
                                AnimController.Instance.ShowCoins(currentCoins, TextKeys.st3);
                            }
                            if (currentVideoAdsType == VideoAdsType.FreeBoost)
                            {
                                AddBooster();
                            }
                        }
                        else if (SceneManager.GetActiveScene().name.Contains("ActivePhase"))
                        {
                            powerupsRewarded = true;
                        }

                        // The caller gets 1 after the reward is applied or deferred. It also gets
                        // 1 in scenes that match neither branch, where nothing is granted.
                        ActionHelper.CallAction(NextAction, 1);
                    }
                    else
                    {
                        ActionHelper.CallAction(NextAction, 0);
                    }
                    break;
            }
        }

        public void OnAdClicked(BannerAd ad)
        {
            AnalyticsController.AdClicked();
        }


        /// <summary>
        /// Finds table UI elements by fixed names, so ActionPhasePrefab and these children must
        /// exist in the loaded scene. It moves them in world units: the TV children and the timer
        /// down by 1 (the timer also 0.3 left), and the pause button and name panel down by 1.8.
        /// Each call shifts them again, so the offsets add up once per banner delivered.
        /// </summary>
        void SetElementsPosition()
        {
            var actArea = GameObject.Find("ActionPhasePrefab");
            var tvObj = ChildObjectHelper.GetChildObjectByName(actArea, "TV");
            var pause = ChildObjectHelper.GetChildObjectByName(actArea, "Pause-Button");
            var timer = ChildObjectHelper.GetChildObjectByName(ChildObjectHelper.GetChildObjectByName(actArea, "Player2"), "AllInfo");
            var myName = ChildObjectHelper.GetChildObjectByName(actArea, "PanelData");

            foreach (Transform child in tvObj.transform)
            {
                child.transform.position = new Vector3(child.transform.position.x,
                                                       child.transform.position.y - 1f,
                                                       child.transform.position.z);
            }
            pause.transform.position = new Vector3(pause.transform.position.x,
                                                   pause.transform.position.y - 1.8f,
                                                   pause.transform.position.z);
            timer.transform.position = new Vector3(timer.transform.position.x - 0.3f,
                                                  timer.transform.position.y - 1f,
                                                  timer.transform.position.z);
            myName.transform.position = new Vector3(myName.transform.position.x,
                                                    myName.transform.position.y - 1.8f,
                                                    myName.transform.position.z);
        }

        public void RequestBanner()
        {
            // Skips the request while a banner is held, so only one banner is requested at a time.
            if (bannerAd == null)
            {
                Debug.Log(FyberLog("Requesting Banner"));
                BannerRequester.Create()
                               .WithNetworkSize(FacebookNetworkBannerSizes.BANNER_50)
                               .WithNetworkSize(AdMobNetworkBannerSizes.SMART_BANNER)
                               .Request();
            }
        }

        public void CreateBanner()
        {
            if (bannerAd != null)
            {
                Debug.Log(FyberLog("CreateBanner"));
                // ShowBanner calls this first, so a held banner is placed at the top and started
                // before Show.
                bannerAd.DisplayAtTop().Start();
            }
        }

        public void ShowBanner()
        {
            CreateBanner();
            if (bannerAd != null)
            {
                Debug.Log(FyberLog("ShowBanner"));
                bannerAd.Show();
            }
        }

        public void HideBanner()
        {
            if (bannerAd != null)
            {
                bannerAd.Hide();
            }
        }

        /// <summary>
        /// Clearing bannerAd lets the next table scene request a fresh banner through
        /// RequestBanner.
        /// </summary>
        public void DestroyBanner()
        {
            Debug.Log(FyberLog("DestroyBanner"));
            if (bannerAd != null)
            {
                HideBanner();
                bannerAd.Destroy();
                bannerAd = null;
            }
        }

        /// <summary>
        /// Returns true and counts one use when fewer than 3 free coin videos were taken today; the
        /// count resets when the stored date is not today. For example, a stored date of yesterday
        /// with count 3 resets the count to 0, and the call returns true with count 1. A fourth
        /// call on the same day shows a notice and returns false.
        /// </summary>
        bool CheckFreeCoins()
        {
            // A missing date is seeded with today before it is parsed below.
            if (PlayerPrefs.GetString("lastFreeCoinsDate") == String.Empty)
            {
                PlayerPrefs.SetString("lastFreeCoinsDate", DateTime.Today.ToString());
            }
            // The date is written with DateTime.ToString and read with Convert.ToDateTime, both of
            // which use the current culture.
            DateTime oldDate = Convert.ToDateTime(PlayerPrefs.GetString("lastFreeCoinsDate", DateTime.Today.ToString()));
            if (oldDate == DateTime.Today)
            {
                // Assigning through the setter writes the same value back to PlayerPrefs.
                FreeCoinsCount = PlayerPrefs.GetInt("FreeCoinsCount", 0);
            }
            else
            {
                FreeCoinsCount = 0;
                PlayerPrefs.SetString("lastFreeCoinsDate", DateTime.Today.ToString());

            }
            if (FreeCoinsCount < 3)
            {
                FreeCoinsCount++;
                return true;
            }
            else
            {
                NotificationData data = new NotificationData();
                data.SetTitleKey(TextKeys.NotW2);
                data.SetDescription(TextKeys.NotW1);
                data.SetButtons(new[] { (int)ConstButtonsIndex.Ok });
                NotifacationMeneger.Instance.ShowNotification(data);
                Debug.Log(FyberLog("No more free coins for today"));
                return false;
            }
        }

        /// <summary>
        /// Picks PW0 or PW1 with equal odds and asks GameSparks to record it. The power-up is shown
        /// and added locally only on success; on an error nothing is granted.
        /// </summary>
        void AddPowerUp()
        {
            string key = "PW0";
            if (UnityEngine.Random.Range(0, 2) == 1)
            {
                key = "PW1";
            }

            string name = string.Empty;
            if (key == "PW0")
            {
                name = "Tomatoes";
            }
            if (key == "PW1")
            {
                name = "Questions";
            }
            // The key must match the name of a PowerUp enum member.
            PowerUp powerup = EnumHelper.GetEnumFromString<PowerUp>(key);

            new LogEventRequest()
                .SetEventKey("RewardPowerUp")
                .SetEventAttribute("Id", key)
                .Send((response) =>
                {
                    if (!response.HasErrors)
                    {
                        AnimController.Instance.ShowPowerUp(powerup);
                        PlayersPowerUpData.Instance.AddPowerUpForVideo(powerup);
                    }
                    else
                    {
                        Debug.LogError("RewardPowerUP: ERROR");
                    }
                }
            );
        }

        void AddBooster()
        {
            // BE1 is the fallback when the roll lands in no range.
            Boosters newBooster = Boosters.BE1;
            // чиселка о нашего диапазона для рендома
            float random = UnityEngine.Random.Range(0.01f, 100);
            // создаем переменную, за счет которой диапазон будет смещен
            float minDiap = 0;
            // создаем диапазон. maxDiap - это общий диапазон
            float maxDiap = 0;
            // For example, probabilities 50, 30 and 20 give the ranges [0,50), [50,80) and
            // [80,100), so a roll of 63.2 picks the second booster.
            for (int i = 0; i < boosterprob.Length; i++)
            {
                if (maxDiap == 0)
                {
                    // если нулевой, то записываем в него процент выпадения ресурса
                    maxDiap += boosterprob[i].probability;
                }
                else
                {
                    // в минимум дипазона записываем верхнюю границу предыдущего диапазона
                    minDiap = maxDiap;
                    // а в максимум записываем минимальное знаение диапазона с прибавлением
                    // процента
                    maxDiap += boosterprob[i].probability;
                }
                // сравнение рандома с нашим диапазоном. Если рандом больше минимума и меньше
                // максимума, значит мы попали в свой дипазон и выдается этот ресурс.
                if (random >= minDiap && random < maxDiap)
                {
                    newBooster = boosterprob[i].booster;
                    break;
                }
            }

            // The booster is applied locally only after GameSparks accepts the reward event.
            new LogEventRequest()
                .SetEventKey("RewardNewBoosterData")
                .SetEventAttribute("BoosterId", newBooster.ToString())
                .Send((response) =>
                {
                    if (!response.HasErrors)
                    {
                        AnimController.Instance.ShowBooster(newBooster);
                        PlayerData.Instance.SetBooster(newBooster.ToString());
                        // устанавливаем время действия буста
                        PlayerData.Instance.SetBoosterEndTime(ServerTime.GetServerTime() + GameData.Instance.GetTimeBoost<Boosters>(PlayerData.Instance.GetBooster()) * 3600 * 1000);
                        TimeSpan sTime = TimeSpan.FromMilliseconds(PlayerData.Instance.GetBoosterEndTime());
                        // запоминаем дату, когда наш буст должен закончиться
                        DateTime endTime = Convert.ToDateTime(string.Format("{0:D2}:{1:D2}:{2:D2}",
                           sTime.Hours,
                           sTime.Minutes,
                           sTime.Seconds));
                        endTime = endTime.AddHours(3);
                        // Only the hour, minute and second parts of the stored end value survive
                        // the formatting. Convert.ToDateTime places that time on today's date, and
                        // three hours are added before it is saved as FreeBoostTime.
                        PlayerPrefs.SetString("FreeBoostTime", endTime.ToString());
                    }
                    else
                    {
                        Debug.LogError("RewardBooster: ERROR");
                    }
                }
                   );
        }

        void OnRequestFail(RequestError error)
        {
            Debug.Log(FyberLog("OnRequestError: " + error.Description));
            // The error names no ad format; a rewarded video still waiting for an answer is taken
            // as not available, so the mask is hidden and the caller gets 0.
            if (videoRequested)
            {
                OnAdNotAvailable(AdFormat.REWARDED_VIDEO);
            }
        }

        /// <summary>
        /// Callback in case of exceptions within the plugin
        /// </summary>
        public void OnNativeExceptionReceivedFromSDK(string message)
        {
            Debug.Log(FyberLog(message));
        }


        /// <summary>
        /// Callback in case of success of 'VCS request'
        /// </summary>
        public void OnCurrencyResponse(VirtualCurrencyResponse response)
        {
            Debug.Log("Delta of coins: " + response.DeltaOfCoins
                       + ". Transaction ID: " + response.LatestTransactionId + ".\nCurreny ID: " + response.CurrencyId
                       + ". Currency Name: " + response.CurrencyName);
        }

        /// <summary>
        /// Callback in case of failure of 'VCS request'
        /// </summary>
        public void OnCurrencyErrorResponse(VirtualCurrencyErrorResponse vcsError)
        {
            Debug.Log(string.Format("Delta of coins request failed.\nError Type: {0}" + "\nError Code: {1}"
                + "\nError Message: {2}", vcsError.Type, vcsError.Code, vcsError.Message));
        }
    }
}
