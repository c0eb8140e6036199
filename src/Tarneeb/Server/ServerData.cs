/*
 * Wraps the GameSparks backend behind one lazily created singleton. Each request method builds a
 * request, mostly a LogEventRequest with an event key and attributes, and sends it. The callback
 * then either gives the response data to the PlayerData or GameData singletons or hands the raw
 * response to a callback the caller passes in. The constructor subscribes to challenge and script
 * messages, so friend state is refreshed when the server pushes friend-request events. The public
 * AchievementsCount and FriendsCount actions are raised after achievement or friend-request data
 * is stored. Most failures are only logged, and the caller's callback is not called.
 */
using System;
using System.Collections.Generic;
using GameSparks.Api.Messages;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;
using Tarneeb.Analytics;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.Utils;
using GameSparks.Core;
using Tarneeb.Notification;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;

namespace Tarneeb.Server
{
	public class ServerData
	{
		#region Propertis
		/// <summary>
		/// Created on first access of Instance and kept for the life of the process.
		/// </summary>
		private static ServerData _instance;
		/// <summary>
		/// Raised after GetAchievements stores a successful response in GameData.
		/// </summary>
		public Action AchievementsCount;
		/// <summary>
		/// Raised after pending friend requests are reloaded or one is resolved by a drawn
		/// friendRequest challenge.
		/// </summary>
		public Action FriendsCount;

		public static ServerData Instance
		{
			get
			{
				// This runs on every access to Instance, not only the first, whenever the
				// connectivity binding exists.
				if (NPBinding.NetworkConnectivity != null)
				{
					NPBinding.NetworkConnectivity.Initialise();
				}

				return _instance ?? (_instance = new ServerData());
			}
		}

		/// <summary>
		/// Private, so Instance is the only way to create an instance; the message subscriptions
		/// below are therefore added once, when the singleton is first built.
		/// </summary>
		private ServerData()
		{
			ChallengeDrawnMessage.Listener += CheckChallenge;
			ChallengeStartedMessage.Listener += CheckChallenge;
			ScriptMessage.Listener += ScriptMessageListener;
		}

		private Action _startAction;
		#endregion

		/// <summary>
		/// Expects the script data of a successful authentication response, as ServerLogin passes
		/// it. Each key is read and stored in turn, so if ServerTime is absent, the .Value call on
		/// the null double throws and the power-up, customization, table and booster catalogs after
		/// it are not set.
		/// </summary>
		public void GetGameData(AuthenticationResponse response)
		{
            PlayerCustomizationData.Instance.ParseData(response.ScriptData.GetGSData("PlayerCustomizationData"));
            PlayersPowerUpData.Instance.ParseData(response.ScriptData.GetGSData("PlayerPowerUpData"));
            ServerTime.SetStartServerTime(response.ScriptData.GetDouble("ServerTime").Value);
            GameData.Instance.SetPowerUp(response.ScriptData.GetGSDataList("AllPowerUpsData"));
            GameData.Instance.SetCustomizationItemsData(response.ScriptData.GetGSDataList("AllCustomizationItemsData"));
            GameData.Instance.SetTablesData(response.ScriptData.GetGSDataList("AllTablesData"));
			GameData.Instance.SetBoostersData(response.ScriptData.GetGSDataList("AllBoostersData"));
		}

		/// <summary>
		/// Empties the player power-ups and the GameData catalogs that GetGameData fills.
		/// </summary>
		public void AllCleare()
		{
            PlayersPowerUpData.Instance.AllPowerDelate();

            GameData.Instance.AllPowerDelate();
            GameData.Instance.CleareAllCustomization();
            GameData.Instance.CleareAllTables();
			GameData.Instance.CleareAllBoostars();
		}

		/// <summary>
		/// Reports failure by calling nextAction with false, unlike most methods here, which stay
		/// silent; ServerLogin relies on the false to schedule a retry.
		/// </summary>
		public void GetPlayerData(Action<bool> nextAction)
		{
            new AccountDetailsRequest().Send((response) =>
	        {
                if (!response.HasErrors)
                {
                    PlayerData.Instance.DataParser(response);

                    ActionHelper.CallAction(nextAction, true);
                }       
                else
	            {
                    ActionHelper.CallAction(nextAction, false);
                    Debug.Log("SERVER ERROR:" + response.Errors);
	            }
	        });
		}

		/// <summary>
		/// The callback is passed straight to Send, so it gets the response whether or not it has
		/// errors, and the caller must check HasErrors.
		/// </summary>
		public void FindPlayers(string nickname, Action<LogEventResponse> nextAction)
		{
            new LogEventRequest()
                .SetEventKey("FindPlayer")
                .SetEventAttribute("Nickname", nickname)
                .Send(nextAction);
		}

        /// <summary>
        /// On an error response nextAction is not called; only the error is logged.
        /// </summary>
        public void GetFullFriendData(string id, Action<LogEventResponse> nextAction)
	    {
            new LogEventRequest()
                .SetEventKey("FriendDetalis")
                .SetEventAttribute("FriendId", id)
                .Send((response) =>
		    {
                if (!response.HasErrors)
                {
                    nextAction(response);
                }
                else
                {
                    Debug.Log("SERVER REQUEST ERROR:" + response.Errors);
                }
		    });
		}

        /// <summary>
        /// The key's enum name is sent as the attribute, so member names must match what the server
        /// script expects. The same palyersData block goes to the friend list for Friend and to
        /// pending requests for FriendRequest; any other key gets no handling. Only the
        /// FriendRequest branch raises FriendsCount.
        /// </summary>
        public void GetMainFriendsDataList(LogEventRequestKey key)
        {
            new LogEventRequest()
                .SetEventKey("FriendMainDetalis")
                .SetEventAttribute("Key", key.ToString())
                .Send((response) =>
                {
                    if (!response.HasErrors)
                    {
                        if (key == LogEventRequestKey.Friend)
                        {
                            PlayerData.Instance.SetFriendData(response.ScriptData.GetGSData("palyersData"));
                        }
                        else if (key == LogEventRequestKey.FriendRequest)
                        {
                            Debug.Log(response.ScriptData.GetGSData("palyersData").JSON);
                            PlayerData.Instance.SetFriendRequest(response.ScriptData.GetGSData("palyersData"));
                            ActionHelper.CallAction(FriendsCount);
                        }
                    }
                    else
                    {
                        Debug.Log("SERVER REQUEST ERROR:" + response.Errors);
                    }
                });
        }

        /// <summary>
        /// nextAction is optional and runs only after the online status has been applied to
        /// PlayerData.
        /// </summary>
        public void GetFriendOnlineStatus(Action nextAction = null)
        {
            new LogEventRequest()
                .SetEventKey("FriendsOnlineStatus")
                .Send((response) =>
                {
                    if (!response.HasErrors)
                    {
                        PlayerData.Instance.UpdateOnlineStatus(response.ScriptData.GetGSData("OnlineStatus"));
                        ActionHelper.CallAction(nextAction);
                    }
                    else
                    {
                        Debug.Log("SERVER REQUEST ERROR:" + response.Errors);
                    }
                });
        }
        
        /// <summary>
        /// Stores the achievement list, then raises AchievementsCount so listeners can refresh
        /// counts from GameData.
        /// </summary>
        public void GetAchievements()
        {
            new ListAchievementsRequest()
           .Send((response) =>
           {
               if (!response.HasErrors)
               {
                   GameData.Instance.SetAchievements(response);
                   ActionHelper.CallAction(AchievementsCount);
               }
               else
               {
                   Debug.Log("SERVER ERROR:" + response.Errors);
               }
           });
        }

        /// <summary>
        /// Stores the leaderboard list in GameData; GetMyLeaderboardsData takes a list of short
        /// codes as its input.
        /// </summary>
        public void GetAllLeaderboards()
        {
            new ListLeaderboardsRequest()
                .Send(response =>
                {
                    if (!response.HasErrors)
                    {
                        GameData.Instance.SetLeaderboardsSC(response);
                    }
                    else
                    {
                        Debug.Log("SERVER LEADERBOARDSSC ERROR:" + response.Errors);
                    }
                });
        }

        /// <summary>
        /// Asks for the current player's own entries across every short code in the list, using the
        /// id PlayerData holds, so player data must be loaded first.
        /// </summary>
        public void GetMyLeaderboardsData(List<string> allLeaderboarsScList, Action<LeaderboardsEntriesResponse> nextAction)
        {
           new LeaderboardsEntriesRequest()
               .SetPlayer(PlayerData.Instance.GetId())
               .SetLeaderboards(allLeaderboarsScList)
               .Send(response =>
               {
                  if (!response.HasErrors)
                  {
                      ActionHelper.CallAction(nextAction, response);
                  }
                  else
                  {
                      Debug.Log("SERVER LEADERBOARDS ERROR:" + response.Errors);
                  }
               });
        }

        /// <summary>
        /// Requests up to 100 entries. The bool passed on is an ordinal, case-sensitive substring
        /// test, so a code containing "Weekly" gives true and one with "weekly" gives false.
        /// </summary>
        public void GetLeaderboardsData(string shortCode, Action<LeaderboardDataResponse, bool> nextAction)
	    {
            new LeaderboardDataRequest()
                .SetEntryCount(100)
                .SetLeaderboardShortCode(shortCode)
                .Send((response) =>
                {
                    if (!response.HasErrors)
                    {
                        Debug.Log("SERVER LEADERBOARDS SUCCESS");
                        ActionHelper.CallAction(nextAction, response, shortCode.Contains("Weekly"));
                    }
                    else
                    {
                        Debug.Log("SERVER LEADERBOARDS ERROR:" + response.Errors);
                    }
                });
	    }

        /// <summary>
        /// Same as GetLeaderboardsData, but social and limited to the given friend ids, with the
        /// same 100-entry cap and Weekly flag.
        /// </summary>
        public void GetLeaderboardsFriendsData(string shortCode, List<string> listFriends, Action<LeaderboardDataResponse, bool> nextAction)
        {
            new LeaderboardDataRequest()
                .SetEntryCount(100)
                .SetFriendIds(listFriends)
                .SetSocial(true)
                .SetLeaderboardShortCode(shortCode)
                .Send((response) =>
                {
                    if (!response.HasErrors)
                    {
                        Debug.Log("SERVER LEADERBOARDS SUCCESS");
                        ActionHelper.CallAction(nextAction, response, shortCode.Contains("Weekly"));
                    }
                    else
                    {
                        Debug.Log("SERVER LEADERBOARDS ERROR:" + response.Errors);
                    }
                });
                
        }

        /// <summary>
        /// Handles a drawn challenge, but only one whose short code is friendRequest.
        /// </summary>
        private void CheckChallenge(ChallengeDrawnMessage message)
        {
            if(message.Challenge.ShortCode != "friendRequest") return;
            // A missing response flag counts as false. When it is true the friend list is
            // reloaded; in both cases the request is removed from the pending list and
            // FriendsCount is raised.
            if (message.Challenge.ScriptData.GetBoolean("response") ?? false)
            {
                GetMainFriendsDataList(LogEventRequestKey.Friend);
            }
            PlayerData.Instance.RemoveFriendsRequest(message.Challenge.ChallengeId);
            ActionHelper.CallAction(FriendsCount);
        }

        /// <summary>
        /// A started friendRequest challenge reloads pending requests, which raises FriendsCount
        /// through GetMainFriendsDataList.
        /// </summary>
        private void CheckChallenge(ChallengeStartedMessage message)
        {
            if (message.Challenge.ShortCode == "friendRequest")
            {
                GetMainFriendsDataList(LogEventRequestKey.FriendRequest);
            }
        }

        /// <summary>
        /// For removeFriend messages, the same friendId is removed both from friends and from
        /// pending requests, so no stale entry remains in either list.
        /// </summary>
        private void ScriptMessageListener(ScriptMessage message)
        {
            if(message.ExtCode != "removeFriend") return;
            PlayerData.Instance.RemoveFriend(message.Data.GetString("friendId"));
            PlayerData.Instance.RemoveFriendsRequest(message.Data.GetString("friendId"));
        }

        /// <summary>
        /// Fetches account details again only to refresh tutorial data; errors are ignored without
        /// logging.
        /// </summary>
        public void GetDataTutorial()
        {
            new AccountDetailsRequest()
                .Send((response) =>
                {
                    if (!response.HasErrors)
                    {
                        PlayerData.Instance.SetNewTutorialdata(response);
                    } 
                });
        }

        /// <summary>
        /// Same account-details request as GetDataTutorial, but parsed for settings; errors are
        /// ignored.
        /// </summary>
        public void GetDataForSettings()
        {
            new AccountDetailsRequest()
               .Send((response) =>
               {
                   if (!response.HasErrors)
                   {
                       PlayerData.Instance.SettingParse(response);
                   }
               });
        }

        /// <summary>
        /// Registers with device OS FCM using the push id held in GameData, so that id must already
        /// be set when this is sent.
        /// </summary>
        public void GetPushRegistrationRequest()
	    {
            new PushRegistrationRequest()
                .SetDeviceOS("FCM")
                .SetPushId(GameData.Instance.PushNotificationId)
                .Send((response) =>
                {
                    if (!response.HasErrors)
                    {
                        Debug.LogFormat("{0}", response.JSONData);
                    }
                    else
                    {
                        Debug.LogFormat("GetPushRegistrationRequest : EROR");
                    }
                });
	    }


        /// <summary>
        /// The key's enum name and the integer value are sent; only success is logged.
        /// </summary>
        public void SendNewAudio(SetServerDataKey key, int value)
        {
            new LogEventRequest()
                .SetEventKey("Audio")
                .SetEventAttribute("Key", key.ToString())
                .SetEventAttribute("Value", value)
                .Send((response) =>
                {
                    if (!response.HasErrors)
                    {
                        Debug.Log("Audio Data send on Server");
                    }
                });
        }

        /// <summary>
        /// Sends the tutorial group, the tutorial key and the step reached, each enum as its name.
        /// </summary>
        public void SendNewRequestInt(SetServerDataKey Tutorial, TutorialKey Key, int Step)
        {
            new LogEventRequest()
                .SetEventKey("ChangePlayerDataTutorilal")
                .SetEventAttribute("Tutorial", Tutorial.ToString())
                .SetEventAttribute("Key", Key.ToString())
                .SetEventAttribute("Step", Step)
                .Send((response) =>
                {
                    if (!response.HasErrors)
                    {
                        Debug.Log("SERVER REQUEST SEND TUTORIAL DATA");
                    }
                    else
                    {
                        Debug.Log("SERVER REQUEST SEND EROR:" + response.Errors);
                    }
                });
        }

        /// <summary>
        /// The optional callback runs only on success; failures are only logged.
        /// </summary>
        public void SendNewRequest(SetServerDataKey key, string value, Action<LogEventResponse> nexAtction = null)
        {
            new LogEventRequest()
                .SetEventKey("ChangePlayerData")
                .SetEventAttribute("Key", key.ToString())
                .SetEventAttribute("Value", value)
                .Send(response =>
                {
                    if (!response.HasErrors)
                    {
                        ActionHelper.CallAction(nexAtction, response);
                    }
                    else
                    {
                        Debug.Log("SERVER REQUEST ERROR:" + response.Errors);
                    }
                });
	    }

        /// <summary>
        /// The callback gets the response even when it has errors, so callers must check HasErrors.
        /// </summary>
        public void SendNewCustomizationRequest(List<string> NewItemsList, Action<LogEventResponse> nexAtction = null)
	    {
            new LogEventRequest()
                .SetEventKey("ChangePlayerCustomizationData")
                .SetEventAttribute("NewItems", NewItemsList)
                .Send(response =>
                {
                    ActionHelper.CallAction(nexAtction, response);
                });
	    }

        /// <summary>
        /// As with customization, the callback runs on success and on failure alike.
        /// </summary>
        public void SendNewBoosterRequest(Boosters boosterId, Action<LogEventResponse> nexAtction = null)
        {
            new LogEventRequest()
                .SetEventKey("NewBoosterData")
                .SetEventAttribute("BoosterId", boosterId.ToString())
                .Send(response =>
                {
                    ActionHelper.CallAction(nexAtction, response);
                });
        }

        /// <summary>
        /// nextAction runs only on success; a failed claim is neither logged nor reported.
        /// </summary>
        public void ClaimAchievements(AchievementsKey key, Action nextAction)
	    {
            new LogEventRequest()
                .SetEventKey("ClaimRewar")
                .SetEventAttribute("Key", key.ToString())
                .Send((response) =>
                {
                    if (!response.HasErrors)
                    {
                        ActionHelper.CallAction(nextAction);
                    }
                });
	    }

        /// <summary>
        /// Fire and forget: success has no callback and only errors are logged.
        /// </summary>
        public void SendFriendRequest(string id)
        {
            new LogEventRequest()
                .SetEventKey("SendFriendRequest")
                .SetEventAttribute("friendId", id)
                .Send(response =>
                {
                    if (response.HasErrors)
                    {
                        Debug.Log("SERVER REQUEST ERROR:" + response.Errors);
                    }
                });
        }

        /// <summary>
        /// nextAction runs only after the server confirms the removal.
        /// </summary>
        public void RemoveFriendRequest(string id, Action nextAction)
        {
            new LogEventRequest()
                .SetEventKey("removeFriendRequest")
                .SetEventAttribute("friendId", id)
                .Send(response =>
                {
                    if (!response.HasErrors)
                    {
                        nextAction();
                    }
                    else
                    {
                        Debug.Log("SERVER REQUEST ERROR:" + response.Errors);
                    }
                });
        }

        /// <summary>
        /// Only the outcome is logged; local friend lists are not updated by this method.
        /// </summary>
        public void AcceptFriendRequest(string id)
        {
            new LogEventRequest()
                .SetEventKey("acceptFriendRequest")
                .SetEventAttribute("friendRequestId", id)
                .Send(response =>
                {
                    if (!response.HasErrors)
                    {
                        Debug.Log("SERVER REQUEST SUCCESS");
                    }
                    else
                    {
                        Debug.Log("SERVER REQUEST ERROR:" + response.Errors);
                    }
                });
        }

        /// <summary>
        /// nextAction runs before the success log and only when the response has no errors.
        /// </summary>
        public void DeclineFriendRequest(string id, Action nextAction)
        {
            new LogEventRequest()
                .SetEventKey("declineFriendRequest")
                .SetEventAttribute("friendRequestId", id)
                .Send(response =>
                {
                    if (!response.HasErrors)
                    {
                        nextAction();
                        Debug.Log("SERVER REQUEST SUCCESS");
                    }
                    else
                    {
                        Debug.Log("SERVER REQUEST ERROR:" + response.Errors);
                    }
                });
        }
    }

}
