/*
 * Runs the startup sequence as a MonoBehaviour. It plays the splash movie, picks a language key,
 * and polls GameSparks availability once per second, raising NoConnection after 60 polls. It then
 * authenticates the device and stops at an update window if the server's game version is newer
 * than 1.05. On success it loads game data through ServerData, retries player data every two
 * seconds until it succeeds, and fires the leaderboard, achievement and friend requests. It waits
 * only for languages to load before opening the character-creation or main-menu scene.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using Tarneeb.Analytics;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.Notification;
using Tarneeb.Utils;
using UnityEngine;
using UnityEngine.SceneManagement;
using GameSparks.Core;
using UnityEngine.Serialization;

namespace Tarneeb.Server
{
    public class ServerLogin : MonoBehaviour
    {
        public static ServerLogin Instance { get; private set; }
        [SerializeField] private UpdateGame updateWindow;
        [SerializeField] private NoConnectionWindow noConnectionWindow;
        private int _languageKey;

        /// <summary>
        /// The movie plays before the Instance check, so a second ServerLogin still plays it and
        /// still runs Start; only the assignment is skipped.
        /// </summary>
        private void Awake()
        {
            ShowVideo();
            
            if (Instance != null) { return; }

            NPBinding.NetworkConnectivity.Initialise();

            Instance = gameObject.GetComponent<ServerLogin>();
        }

        void Start()
        {
            // 1 for an Arabic system language, otherwise 0; a value saved under Localization in
            // PlayerPrefs overrides it.
            int languageCode = Application.systemLanguage == SystemLanguage.Arabic ? 1 : 0;
            _languageKey = PlayerPrefs.GetInt("Localization", languageCode);

            // Subscribed before the coroutine starts, so the window reacts to the first raise.
            NoConnection += (lost) => { if (lost) noConnectionWindow.ShowMe(); else noConnectionWindow.Hide(); };
            StartCoroutine(DeviceAuthentication());
        }

        private void ShowVideo()
        {
            Handheld.PlayFullScreenMovie("splashscreen.mp4", Color.white, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFill);
        }

        private bool _isNewPlayer;
        
        public Action<bool> NoConnection;

        const int MAX_LOGIN_ATTEMPTS = 60;
        private int attempts;

        public IEnumerator DeviceAuthentication()
        {
            attempts = 0;

            while (!GS.Available)
            {
                attempts++;
                Debug.Log("attempts: " + attempts);
                // Equality rather than >= raises NoConnection once, on the 60th failed poll (about
                // 60 seconds), while polling goes on.
                if (attempts == MAX_LOGIN_ATTEMPTS)
                {
                    Debug.Log("attempts == MAX_LOGIN_ATTEMPTS");
                    ActionHelper.CallAction(NoConnection, true);
                }

                yield return new WaitForSeconds(1);
            }
            
            ActionHelper.CallAction(NoConnection, false);
            Debug.Log("DeviceAuthentication Coroutine Request");
            new DeviceAuthenticationRequest().Send((response) =>
            {
                Debug.Log("DeviceAuthentication Coroutine Response: " + response.JSONString);
                if (!response.HasErrors)
                {
                    Debug.Log(string.Format("SERVER: GAME VERSION: Current: {0} Actual: {1}", Application.version,response.ScriptData.GetFloat("GameVersion")));

                    Debug.Log("SERVER: Device Authenticated..." + response.DisplayName);
                    // GetFloat yields a nullable float; if GameVersion is missing the comparison
                    // is false and login continues.
                    if (response.ScriptData.GetFloat("GameVersion") > 1.05f)
                    {
                        updateWindow.ShowNotification(_languageKey);
                        return;
                    }
					// A null display name marks a new player, which later sends them to the
					// CreateCharacters scene.
					_isNewPlayer = response.DisplayName == null;        
              
                    ServerData.Instance.GetGameData(response);
                    ServerData.Instance.GetPushRegistrationRequest();
                    
                    AnalyticsController.GuestLogin();
                    StartGetPlayerData();
                }

                else
                {
                    Debug.LogFormat("SERVER: Error Authenticating Device:\n{0}", response.Errors.JSON);
                    // Restarts with attempts reset; GS is available at this point, so the request
                    // is resent at once, without the one-second wait.
                    StartCoroutine(DeviceAuthentication());
                }
            });
        }

        private void StartGetPlayerData()
        {
            ServerData.Instance.GetPlayerData((success) =>
            {
                if (success)
                {
                    GetGameData();
                }
                else
                {
                    // Retries by method name after 2 seconds, repeating until player data loads.
                    Invoke("StartGetPlayerData", 2);
                }
            });
        }

        private void GetGameData()
        {
            // These four requests are sent without waiting for their responses; scene loading
            // waits only for LanguagesLoaded.
            ServerData.Instance.GetAllLeaderboards();
            
            ServerData.Instance.GetAchievements();
           
            ServerData.Instance.GetMainFriendsDataList(LogEventRequestKey.Friend);
			ServerData.Instance.GetMainFriendsDataList(LogEventRequestKey.FriendRequest);
           
            LanguageManager.instance.InitialLoadLanguages();
            LanguageManager.instance.LanguagesLoaded += LoadNextScene;
        }

        private void LoadNextScene()
        {
            // Unsubscribing first makes the scene load happen once even if LanguagesLoaded is
            // raised again.
            LanguageManager.instance.LanguagesLoaded -= LoadNextScene;
            SceneManager.LoadScene(_isNewPlayer ? "CreateCharacters" : "MainMenu");
        }
    }
}
