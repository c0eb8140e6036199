/*
 * Keeps the signed-in player's profile, currencies, progress, settings, achievements, tutorial
 * state and friend lists in one lazily created instance shared through Instance. DataParser fills
 * it after login from a GameSparks account-details response, routing each value through its
 * setter. Most setters raise a matching Action so listeners can refresh. The Change and Add
 * methods adjust local totals and raise the same events, and currency events carry a flag that is
 * true only when a positive sum was added. Friends live in three places, searched in turn by
 * GetFriend and UpdateFriends: confirmed friends keyed by player id, pending requests keyed by
 * challenge id, and a single newFriend slot.
 */
using ArabicSupport;
using GameSparks.Api.Messages;
using GameSparks.Api.Responses;
using GameSparks.Core;
using System;
using System.Collections.Generic;
using Tarneeb.Data.Friends;
using Tarneeb.Enums;
using Tarneeb.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Tarneeb.Data
{
    public class PlayerData
    {
        // Singliton
        private static PlayerData instance = null;
        #region Actions Payer Data

        /// <summary>
        /// Listeners are invoked through ActionHelper.CallAction after the backing field is
        /// updated, so a handler that calls the matching getter sees the new value.
        /// </summary>
        public Action<string> NameChange;
        public Action<int> SexChange;
        public Action<int> ExpChange;
        public Action<int> LvlChange;
        /// <summary>
        /// The int is the new total. The bool is false for Set calls and for Change calls with a
        /// sum of zero or less, and true only for a positive Change.
        /// </summary>
        public Action<int,bool> SoftCurrencyChange;
        public Action<int, bool> HardCurrencyChange;
        public Action<int, bool> SwagPointsChange;
        public Action<int> TrophiesChange;
        public Action<int> GamesChange;
        public Action<int> WinChange;
        public Action<Country> CountryChange;
        public Action<Boosters> BoosterChange;
        /// <summary>
        /// Both friend events pass the live dictionary field itself, so a handler that keeps or
        /// edits it is holding this class's own state.
        /// </summary>
        public Action<IDictionary<string, FriendData>> FriendsRequestListUpdated;
        public Action<IDictionary<string, FriendData>> FriendsListUpdated;

        #endregion

        #region Player Values

        private string myId;
        private string myName;
        private string avatarUploadID;
        private string myFB;
        private int mySex;
        private int myExp;
        private int myLvl;
        private int mySwagPoints;
        private int mySoftCurrency;
        private int myHardCurrency;
        private int myTrophies;
        private int myGames;
        private int myWin;
        private int myPlayTime;
        private int myMusic;
        private int mySound;
        /// <summary>
        /// Number of friends reported online by the last UpdateOnlineStatus call; adding or
        /// removing friends does not change it.
        /// </summary>
        int friendOnline;
        /// <summary>
        /// Milliseconds since the Unix epoch, as GetPlayTimeInWeeks interprets it.
        /// </summary>
        private long dateCreated;
        private double boosterTime;
        private int Purchases;

        private Country myCountry;
        private string LocationCountry;
        /// <summary>
        /// activeBooster is the one loaded from the server. wantedBooster holds a pending choice
        /// and is None when nothing is chosen or the choice equals the active one.
        /// </summary>
        private Boosters activeBooster;
        private Boosters wantedBooster;

        IList<AchievementsKey> achievedAchievements = new List<AchievementsKey>();

        /// <summary>
        /// Holds one player who may be in neither dictionary; it is set by SetNewFriend and
        /// consulted by GetFriend and UpdateFriends.
        /// </summary>
        FriendData newFriend;
        IDictionary<string, FriendData> myFriends = new Dictionary<string, FriendData>();
        IDictionary<string, FriendData> myRecentlyPlayed = new Dictionary<string, FriendData>();
        /// <summary>
        /// Keyed by challenge id, not player id; the player's id is read from each FriendData
        /// through GetId.
        /// </summary>
        IDictionary<string, FriendData> myFriendsRequest = new Dictionary<string, FriendData>();
        /// <summary>
        /// These hold only the TutorialKey values found in the server data, so a missing key means
        /// the server sent nothing for it.
        /// </summary>
        Dictionary<TutorialKey, int> myTutorialData = new Dictionary<TutorialKey, int>();
        Dictionary<TutorialKey, int> myTutoriaLVLOpen = new Dictionary<TutorialKey, int>();
        Dictionary<BackgroundsKey, int> backgroundsData = new Dictionary<BackgroundsKey, int>();

        #endregion


        #region Singliton Realisation
        public static PlayerData Instance
        {
            get
            {
                // Created on first read and then shared by every caller for the rest of the run.
                return instance ?? (instance = new PlayerData());
            }
        }
        #endregion

        #region DataInitialization

        //Set data in script from server  after login!
        public void DataParser(AccountDetailsResponse data)
        {
            //Name
            string playerName = data.DisplayName.CheckForNull() != null
                ? data.DisplayName : string.Empty;
            // When DisplayName.CheckForNull() returns null, the empty string is stored instead, so
            // NameChange never receives null from this path. SetLVL runs while the stored level
            // still holds its previous value, so the first load from zero raises no LvlChange.
            SetName(playerName);
            //Id
            SetID(data.UserId.CheckForNull());
            //Sex
            SetSex(((GSTypedResponse) data).ScriptData.GetInt("Sex").CheckForNull().Value);
            //Lvl
            SetLVL(((GSTypedResponse)data).ScriptData.GetInt("LVL").CheckForNull().Value);
            //XP
            SetXP((int)data.Currency6.CheckForNull().Value);
            //SoftCurrency
            SetSoftCurrency((int)data.Currency1.CheckForNull().Value);
            //HardCurrency
            SetHardCurrency((int)data.Currency2.CheckForNull().Value);
            //SwagPoints
            SetSwagPoints((int)data.Currency3.CheckForNull().Value);
            //bOOSTER
            SetBooster(((GSTypedResponse)data).ScriptData.GetString("ActiveBooster").CheckForNull());
            //Country
            SetCountry(((GSTypedResponse)data).ScriptData.GetString("Country").CheckForNull());
            //PlayTime
            SetPlayTime(((GSTypedResponse)data).ScriptData.GetInt("PlayTime").CheckForNull().Value);
            //Trophies
            SetTrophies(((GSTypedResponse)data).ScriptData.GetInt("Trophies").CheckForNull().Value);
            //Games
            SetGames(((GSTypedResponse)data).ScriptData.GetInt("Games").CheckForNull().Value);
            //Win
            SetWin(((GSTypedResponse)data).ScriptData.GetInt("Win").CheckForNull().Value);
            //EndBoosterTime
            SetBoosterEndTime(((GSTypedResponse)data).ScriptData.GetDouble("EndBoosterTime").CheckForNull().Value);
            // Location Country
            SetLocationCountry(data.Location.Country.CheckForNull());
            // Achevements
            SetAchievedAchievements(((GSTypedResponse)data).ScriptData.GetStringList("Achievements").CheckForNull());
            //Created
            SetCreationDate(((GSTypedResponse)data).ScriptData.GetLong("CreationDate").CheckForNull().Value);

            SetPurchases(((GSTypedResponse) data).ScriptData.GetInt("Purchases").CheckForNull().Value);
            // Reads the FB entry from the account's ExternalIds rather than from ScriptData.
            SetmyFB(data.ExternalIds);
            // Unlike the values above, ProfilePic is passed on without CheckForNull.
            SetAvatarUploadID(((GSTypedResponse)data).ScriptData.GetString("ProfilePic"));
            //Data Tutorial Parse
            SetNewTutorialdata(data);
            // The tutorial dictionaries and the sound and music settings come from the same
            // ScriptData through public helpers that can also be rerun on their own.
            SettingParse(data);
            // Runs after every value above is stored, so any player data that UpdateProgress reads
            // is already the freshly loaded data.
            SetAchievementsProgressData();
        }

        /// <summary>
        /// Each setter clears its dictionary before refilling it, so calling this again replaces
        /// the tutorial state rather than merging it.
        /// </summary>
        public void SetNewTutorialdata(AccountDetailsResponse data)
        {
            SetmyTutorialData(((GSTypedResponse)data).ScriptData.GetGSData("DataTutorial"));
            SetmyTutoriaLVLOpen(((GSTypedResponse)data).ScriptData.GetGSData("LVLOpenTutorial"));
        }

        public void SettingParse(AccountDetailsResponse data)
        {
            SetSound(((GSTypedResponse)data).ScriptData.GetInt("Sound").CheckForNull().Value);
            SetMusic(((GSTypedResponse)data).ScriptData.GetInt("Music").CheckForNull().Value);
        }

        /// <summary>
        /// data must not be null, since GetString is called on it directly.
        /// </summary>
        public void SetmyFB(GSData data)
        {
            myFB = data.GetString("FB");
        }
        public string GetmyFB()
        {
            return myFB;
        }

        public void SetMusic(int music)
        {
            this.myMusic = music;
        }
        public int GetMusic()
        {
            return myMusic;
        }

        public void SetSound(int sound)
        {
            this.mySound = sound;
        }
        public void SetAvatarUploadID(string uploadID)
        {
            avatarUploadID = uploadID;
        }
        public string GetAvatarUploadID()
        {
            return avatarUploadID;
        }
        public int GetSound()
        {
            return mySound;
        }

        /// <summary>
        /// Asks every achievement that GameData holds to recompute its progress.
        /// </summary>
        private void SetAchievementsProgressData()
        {
            foreach (var ach in GameData.Instance.GetAchievements().Values)
            {
                ach.UpdateProgress();
            }
        }

        /// <summary>
        /// Names that map to AchievementsKey.None are left out. The list is replaced, so a later
        /// load does not double it.
        /// </summary>
        private void SetAchievedAchievements(List<string> list)
        {
            achievedAchievements.Clear();
            foreach(var name in list)
            {
                AchievementsKey key = EnumHelper.GetEnumFromString<AchievementsKey>(name);
                if (key != AchievementsKey.None)
                    achievedAchievements.Add(EnumHelper.GetEnumFromString<AchievementsKey>(name));
            }
        }

        private void SetCreationDate(long date)
        {
            dateCreated = date;
        }

        /// <summary>
        /// Private; its only reader in this class is GetPlayTimeInWeeks.
        /// </summary>
        private long GetCreationDate()
        {
            return dateCreated;
        }

        /// <summary>
        /// Adds the key once; a repeat call leaves the list unchanged, and no event is raised
        /// either way.
        /// </summary>
        public void AchieveAchievements(AchievementsKey key)
        {
            if (!achievedAchievements.Contains(key))
                achievedAchievements.Add(key);
        }

        public bool CheckAchievedAchievement(AchievementsKey key)
        {
            return achievedAchievements.Contains(key);
        }
        
        //lvl Open Tutorial ---------------
        public void SetmyTutoriaLVLOpen(GSData data)
        {
            // Clearing keeps the same dictionary object, so a reference handed out earlier by
            // GetmyTutoriaLVLOpen sees the new contents.
            if (myTutoriaLVLOpen != null)
            {
                myTutoriaLVLOpen.Clear();
            }
            AddTutorialDictionary(data, ref myTutoriaLVLOpen);
        }

        public Dictionary<TutorialKey, int> GetmyTutoriaLVLOpen()
        {
            return myTutoriaLVLOpen;
        }

        //Tutorial ---------------
        public void SetmyTutorialData(GSData data)
        {
            if (myTutorialData != null)
            {
                myTutorialData.Clear();
            }
            AddTutorialDictionary(data, ref myTutorialData);
        }

        public Dictionary<TutorialKey, int> GetmyTutorialData()
        {
            return myTutorialData;
        }

        /// <summary>
        /// Walks every TutorialKey value and adds an entry only when data has an int under that
        /// value's name. Keys the server omitted stay absent, so readers must check ContainsKey.
        /// The caller clears the dictionary first, so Add cannot meet a duplicate key.
        /// </summary>
        private void AddTutorialDictionary(GSData data, ref Dictionary<TutorialKey, int> tutorialDictionary)
        {
            foreach (TutorialKey t in Enum.GetValues(typeof(TutorialKey)))
            {
                if (data.GetInt(t.ToString()).HasValue)
                {
                    tutorialDictionary.Add(t, (int)data.GetInt(t.ToString()));
                }
            }
        }
        
        /// <summary>
        /// Not called from DataParser, so background data stays empty until something else passes
        /// its GSData here.
        /// </summary>
        public void SetBackgroundsData(GSData data)
        {
            if (backgroundsData != null)
            {
                backgroundsData.Clear();
            }
            AddBackgroundsDictionary(data, ref backgroundsData);
        }

        /// <summary>
        /// Same walk as AddTutorialDictionary, but over BackgroundsKey, and each key missing from
        /// data is logged.
        /// </summary>
        private void AddBackgroundsDictionary(GSData data, ref Dictionary<BackgroundsKey, int> backgroundDictionary)
        {
            foreach (BackgroundsKey t in Enum.GetValues(typeof(BackgroundsKey)))
            {
                if (data.GetInt(t.ToString()).HasValue)
                {
                    backgroundDictionary.Add(t, (int)data.GetInt(t.ToString()));
                }
                else
                {
                    Debug.LogFormat("Key {0} Not Found", t);
                }
            }
        }
        public Dictionary<BackgroundsKey, int> GetBackgroundsData()
        {
            return backgroundsData;
        }
        //Values
        public void SetID(string id)
        {
            myId = id;
        }
        public string GetId()
        {
            return myId;
        }

        /// <summary>
        /// NameChange fires on every call, even when the name is unchanged.
        /// </summary>
        public void SetName(string name)
        {
            myName = name;
            ActionHelper.CallAction(NameChange, myName);
        }
        public string GetName()
        {
            return myName;
        }


        public void SetSex(int sex)
        {
            mySex = sex;
            ActionHelper.CallAction(SexChange, mySex);
        }
        public int GetSex()
        {
            return mySex;
        }

        /// <summary>
        /// Accepts any value whose ToString text names a Country, such as the string read from
        /// ScriptData or a Country value itself. country must not be null, since ToString is called
        /// on it.
        /// </summary>
        public void SetCountry<T>(T country)
        {
            myCountry = EnumHelper.GetEnumFromString<Country>(country.ToString());
            ActionHelper.CallAction(CountryChange, myCountry);
        }
        public Country GetCountry()
        {
            return myCountry;
        }

        /// <summary>
        /// Stores the country from the account's Location. It is kept apart from myCountry, which
        /// comes from ScriptData and raises CountryChange.
        /// </summary>
        private void SetLocationCountry(string country)
        {
            LocationCountry = country;
        }
        public string GetLocationCountry()
        {
            return LocationCountry;
        }

        /// <summary>
        /// Passing the active booster's own name cancels the pending choice: wantedBooster becomes
        /// None and BoosterChange reports the active booster. Any other name is parsed into
        /// wantedBooster and BoosterChange reports that choice, unless it parses to None, in which
        /// case the active booster is reported.
        /// </summary>
        public void SetWantedBooster(string booster)
        {
            wantedBooster = booster == GetBooster().ToString() ? Boosters.None : EnumHelper.GetEnumFromString<Boosters>(booster);

            ActionHelper.CallAction(BoosterChange, wantedBooster == Boosters.None ? activeBooster : wantedBooster);
        }
        public void SetBooster(string booster)
        {
            // activeBooster must be stored before SetWantedBooster runs, because that method
            // compares against GetBooster and falls back to activeBooster in its event.
            activeBooster = EnumHelper.GetEnumFromString<Boosters>(booster);
            SetWantedBooster(Boosters.None.ToString());
            // The server-time booster check starts only when a booster other than None is active.
            if (activeBooster != Boosters.None)
            {
                ServerTime.StartCheckBooster();
            }
        }
        public Boosters GetWantedBooster()
        {
            return wantedBooster;
        }
        public Boosters GetBooster()
        {
            return activeBooster;
        }

        /// <summary>
        /// Stored as given with no conversion; GetBoosterEndTime returns the same number.
        /// </summary>
        public void SetBoosterEndTime(double milisecinds)
        {
            boosterTime = milisecinds;
        }
        public double GetBoosterEndTime()
        {
            return boosterTime;
        }


        public void SetSoftCurrency(int currency)
        {
            mySoftCurrency = currency;
            ActionHelper.CallAction(SoftCurrencyChange, mySoftCurrency, false);
        }
        /// <summary>
        /// Example: with 200 soft currency, ChangeSoftCurrency(-50) stores 150 and raises
        /// SoftCurrencyChange(150, false). A following ChangeSoftCurrency(30) stores 180 and passes
        /// true.
        /// </summary>
        public void ChangeSoftCurrency(int sum)
        {
            mySoftCurrency += sum;
            ActionHelper.CallAction(SoftCurrencyChange, mySoftCurrency, sum > 0);
        }
        public int GetSoftCurrency()
        {
            return mySoftCurrency;
        }

        public void SetHardCurrency(int currency)
        {
            myHardCurrency = currency;
            ActionHelper.CallAction(HardCurrencyChange, myHardCurrency, false);
        }
        /// <summary>
        /// Same rule as ChangeSoftCurrency: the flag is true only for a positive sum.
        /// </summary>
        public void ChangeHardCurrency(int sum)
        {
            myHardCurrency += sum;
            ActionHelper.CallAction(HardCurrencyChange, myHardCurrency, sum > 0);
        }
        public int GetHardCurrency()
        {
            return myHardCurrency;
        }


        public void SetSwagPoints(int swag)
        {
            mySwagPoints = swag;
            ActionHelper.CallAction(SwagPointsChange, mySwagPoints, false);
        }
        /// <summary>
        /// Adds sum, which may be negative, and reports the new total with true only when sum is
        /// positive.
        /// </summary>
        public void ChangeSwagPoints(int sum)
        {
            mySwagPoints += sum;
            ActionHelper.CallAction(SwagPointsChange, mySwagPoints, sum > 0);
        }
        public int GetSwagPoints()
        {
            return mySwagPoints;
        }


        public void SetXP(int xp)
        {
            myExp = xp;
            ActionHelper.CallAction(ExpChange, myExp);
        }
        public int GetXP()
        {
            return myExp;
        }
        /// <summary>
        /// Adds to the total and raises ExpChange. The stored level is not touched here, so SetLVL
        /// must be called separately.
        /// </summary>
        public void AddXP(int xp)
        {
            myExp += xp;
            ActionHelper.CallAction(ExpChange, myExp);
        }


        /// <summary>
        /// LvlChange fires only when a non-zero stored level differs from the new one. Example:
        /// going from 0 to 3 is silent, from 3 to 4 raises LvlChange(4), and from 4 to 4 is silent;
        /// the value is stored in every case.
        /// </summary>
        public void SetLVL(int lvl)
        {
            if (myLvl != 0 && myLvl != lvl)
            {
                myLvl = lvl;
                ActionHelper.CallAction(LvlChange, lvl);
            }
            else
            {
                myLvl = lvl;
            }
        }
        public int GetLVL()
        {
            return myLvl;
        }

        public void SetTrophies(int trophies)
        {
            myTrophies = trophies;
            ActionHelper.CallAction(TrophiesChange, myTrophies);
        }

        public int GetTrophies()
        {
            return myTrophies;
        }
        /// <summary>
        /// Trophies accumulate locally and raise TrophiesChange with the new total; for example,
        /// 120 followed by AddTrophies(-20) gives 100.
        /// </summary>
        public void AddTrophies(int trophies)
        {
            myTrophies += trophies;

            ActionHelper.CallAction(TrophiesChange, myTrophies);
        }
        public void SetGames(int games)
        {
            myGames = games;
            ActionHelper.CallAction(GamesChange, myGames);
        }
        public int GetGames()
        {
            return myGames;
        }

        public void SetWin(int win)
        {
            myWin = win;
            ActionHelper.CallAction(WinChange, myWin);
        }
        public int GetWin()
        {
            return myWin;
        }

        /// <summary>
        /// Play time, purchases, sound and music raise no event when set.
        /// </summary>
        public void SetPlayTime(int playTime)
        {
            myPlayTime = playTime;
        }

        public int GetPlayTime()
        {
            return myPlayTime;
        }

        /// <summary>
        /// Rebuilds the friend list from the friends array in friendsData and logs each entry's
        /// JSON. FriendsListUpdated is raised once, after all entries are added.
        /// </summary>
        public void SetFriendData(GSData friendsData)
        {
            myFriends.Clear();
            IList<GSData> friends = friendsData.GetGSDataList("friends");
            foreach (GSData fr in friends)
            {
                Debug.Log(fr.JSON);
                AddFriend(fr);
            }
            ActionHelper.CallAction(FriendsListUpdated, myFriends);
         
        }

        /// <summary>
        /// An entry whose id is already present replaces the old FriendData. Missing trophies,
        /// lastLogin and sex default to 0. The fifth FriendData argument is always true here,
        /// whereas SetFriendRequest reads it from myRequest.
        /// </summary>
        private void AddFriend(GSData fr)
        {
            if (myFriends.ContainsKey(fr.GetString("id")))
            {
                myFriends.Remove(fr.GetString("id"));
            }

            myFriends.Add(fr.GetString("id"), new FriendData(fr.GetString("id"), fr.GetString("name"),
                fr.GetInt("trophies").HasValue ? fr.GetInt("trophies").Value : 0,
                fr.GetLong("lastLogin").HasValue ? fr.GetLong("lastLogin").Value : 0,
               true, fr.GetString("uploadId"), fr.GetInt("sex").HasValue ? fr.GetInt("sex").Value : 0));
        }

        /// <summary>
        /// Unknown ids are ignored without raising FriendsListUpdated.
        /// </summary>
        public void RemoveFriend(string id)
        {
            if (!myFriends.ContainsKey(id))
                return;
            myFriends.Remove(id);
            ActionHelper.CallAction(FriendsListUpdated, myFriends);
        }

        public void RemoveFriendsRequest(string id)
        {
            if (!myFriendsRequest.ContainsKey(id))
            {
                return;
            }
            myFriendsRequest.Remove(id);

            ActionHelper.CallAction(FriendsRequestListUpdated, myFriendsRequest);
        }

        /// <summary>
        /// id is a challenge id from the request list, and an id not in that list makes the indexer
        /// throw KeyNotFoundException. The request's FriendData moves to the friend list under its
        /// player id and both events fire. If that player is already a friend, the method returns
        /// early and the request stays.
        /// </summary>
        public void AddFriend(string id)
        {
            if (myFriends.ContainsKey(myFriendsRequest[id].GetId()))
            {
                return;
            }
            myFriends.Add(myFriendsRequest[id].GetId(), myFriendsRequest[id]);
            myFriendsRequest.Remove(id);

            ActionHelper.CallAction(FriendsRequestListUpdated, myFriendsRequest);
            ActionHelper.CallAction(FriendsListUpdated, myFriends);

        }

        public IDictionary<string, FriendData> GetAllFriends()
        {
            return myFriends;
        }

        /// <summary>
        /// Searches confirmed friends by key, then the newFriend slot, then requests by each
        /// FriendData's player id, and returns the first match or null.
        /// </summary>
        public FriendData GetFriend(string id)
        {
            if (myFriends.ContainsKey(id))
            {
                return myFriends[id];
            }
            if (newFriend != null && newFriend.GetId() == id)
            {
                return newFriend;
            }
            foreach (string sid in myFriendsRequest.Keys)
            {
                if (myFriendsRequest[sid].GetId() == id)
                {
                    return myFriendsRequest[sid];
                }
            }
            return null;
        }

        /// <summary>
        /// Requests are scanned even after a friend or newFriend was updated, so every request
        /// entry whose player id matches is updated as well.
        /// </summary>
        public void UpdateFriends(string id, LogEventResponse response)
        {
            if (myFriends.ContainsKey(id))
            {
                myFriends[id].UpdateData(((GSTypedResponse)response).ScriptData);
            }
            else if (newFriend != null)
            {
                newFriend.UpdateData(((GSTypedResponse)response).ScriptData);
            }
            foreach (string sid in myFriendsRequest.Keys)
            {
                if (myFriendsRequest[sid].GetId() == id)
                {
                    myFriendsRequest[sid].UpdateData(((GSTypedResponse)response).ScriptData);
                }
            }
        }

        /// <summary>
        /// Recounts online friends from zero. Friends absent from onlineStatusList keep their
        /// previous status and are not counted; for example, friends a, b and c with {a: true, b:
        /// false} leave the count at 1 and c unchanged.
        /// </summary>
        public void UpdateOnlineStatus(GSData onlineStatusList)
        {
            friendOnline = 0;
            foreach (string id in myFriends.Keys)
            {
                if (onlineStatusList.GetBoolean(id).HasValue)
                {
                    bool online = onlineStatusList.GetBoolean(id).Value;
                    if (online)
                    {
                        friendOnline++;
                    }
                    myFriends[id].UpdateOnlineStatus(online);
                }
            }
        }

        public bool CheckFriend(string id)
        {
            return myFriends.ContainsKey(id);
        }
        public void SetNewFriend(FriendData data)
        {
            newFriend = data;
        }

        /// <summary>
        /// Rebuilds requests keyed by challengeId, with the same defaults as AddFriend. A
        /// challengeId repeated in one list makes Dictionary.Add throw ArgumentException.
        /// </summary>
        public void SetFriendRequest(GSData friendsData)
        {
            myFriendsRequest.Clear();
            IList<GSData> friends = friendsData.GetGSDataList("friends");
            foreach (GSData fr in friends)
            {
                myFriendsRequest.Add(fr.GetString("challengeId"),
                    new FriendData(fr.GetString("id"), fr.GetString("name"), fr.GetInt("trophies").HasValue ? fr.GetInt("trophies").Value : 0,
                    fr.GetLong("lastLogin").HasValue ? fr.GetLong("lastLogin").Value : 0,
                    fr.GetBoolean("myRequest").HasValue ? fr.GetBoolean("myRequest").Value : false
                    , fr.GetString("uploadId"), fr.GetInt("sex").HasValue ? fr.GetInt("sex").Value : 0));
            }
            ActionHelper.CallAction(FriendsRequestListUpdated, myFriendsRequest);
        }

        public IDictionary<string, FriendData> GetAllFriendRequest()
        {
            return myFriendsRequest;
        }

        /// <summary>
        /// Reverse lookup from a player id to the challenge id of the first request for that
        /// player, or null when none matches.
        /// </summary>
        public string CheckFriendRequest(string friendId)
        {
            foreach (string id in GetAllFriendRequest().Keys)
            {
                if(GetAllFriendRequest()[id].GetId() == friendId)
                {
                    return id;
                }
            }
            return null;
        }

        /// <summary>
        /// Maps a challenge id to the requesting player's id, or returns null for an unknown
        /// challenge id.
        /// </summary>
        public string GetFriendsIdRequest(string requestId)
        {
            if (GetAllFriendRequest().Keys.Contains(requestId))
            {
                return GetAllFriendRequest()[requestId].GetId();
            }
            return null;
        }

        public int GetOnlineFriends()
        {
            return friendOnline;
        }

        /// <summary>
        /// Converts the creation time from epoch milliseconds to a UTC DateTime and returns the
        /// whole weeks since then, truncated; an account created 20 days ago gives 20 / 7 = 2.
        /// </summary>
        public int GetPlayTimeInWeeks()
        {
            DateTime epochDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            epochDate = epochDate.AddMilliseconds(GetCreationDate());
            
            return (DateTime.UtcNow - epochDate).Days / 7;
        }

        public void SetPurchases(int count)
        {
            Purchases = count;
        }

        public int GetPurchases()
        {
            return Purchases;
        }
        #endregion
    }
}
