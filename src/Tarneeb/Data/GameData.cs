/*
 * Keeps one shared store of game configuration loaded from GameSparks records: tables,
 * customization items, boosters, power-ups, leaderboard short codes and achievements. Each Set
 * method clears its dictionaries and refills them from a list of GSData records or a response, so
 * every load replaces the previous one. The getters then index those dictionaries directly, so
 * asking for an id that was not loaded makes the dictionary indexer throw. The generic level,
 * price and swag getters look at the runtime enum type of the id and convert it by name into the
 * matching dictionary's key type. It also tracks the current and next table so a finished game can
 * be replayed.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using GameSparks.Api.Responses;
using GameSparks.Core;
using JetBrains.Annotations;
using Tarneeb.Enums;
using Tarneeb.Utils;

namespace Tarneeb.Data
{
    /// <summary>
    /// One instance is reached through Instance, and each kind of catalogue data sits in its own
    /// enum-keyed dictionary that stays empty until the matching Set method runs.
    /// </summary>
    public class GameData
    {
        private static GameData instance;
        /// <summary>
        /// A fixed list of three id strings that GetBotsId hands out as the same list object, so
        /// changes a caller makes show up here too.
        /// </summary>
        private IList<string> BotsId;

        //temp name
        public IList<string> TempNameForMan;
        public IList<string> TempNameForWoman;

        /// <summary>
        /// Read only by GetScore, where index 0 also serves as the fallback for ids past the end.
        /// </summary>
        private readonly int[] _possibleScore;

        /// <summary>
        /// Only PlayAgane sets this to the current table, and SetCurrenTable resets it to None, so
        /// it is None unless a replay was asked for after the last table was set.
        /// </summary>
        private GameTables _nextTable;
        private GameTables _currentTable;

        /// <summary>
        /// Filled by SetTablesData and keyed by the enum parsed from each record's _id. Every table
        /// getter except GetTableEntryFee indexes it without a check.
        /// </summary>
        private IDictionary<GameTables, Table> TablesData;

        /// <summary>
        /// The customization dictionaries are keyed by enum ids converted from each record's _id.
        /// SetCustomizationItemsData fills them and the generic getters below read them.
        /// </summary>
        private IDictionary<HairsColors, CustomizationItemData<HairsColors>> AllHairsColors;
        private IDictionary<BodyColors, CustomizationItemData<BodyColors>> AllBodyColors;
        private IDictionary<Hairs, CustomizationItemData<Hairs>> AllHairs;
        private IDictionary<Faces, CustomizationItemData<Faces>> AllFaces;
        private IDictionary<Top, CustomizationItemData<Top>> AllTop;
        private IDictionary<Bottom, CustomizationItemData<Bottom>> AllBottom;
        private IDictionary<Shoes, CustomizationItemData<Shoes>> AllShoes;
        private IDictionary<Accessories, CustomizationItemData<Accessories>> AllAccessories;

        private IDictionary<Boosters, BoosterData> AllBoosters;
        private IDictionary<PowerUp, PowerUpData> AllPowerUp;

        /// <summary>
        /// Maps the fixed names globalTotal, localTotal, globalWeekly and localWeekly to server
        /// short codes found by SetLeaderboardsSC, so it holds at most four entries.
        /// </summary>
        private IDictionary<string,string> allLeaderboardsSC;

        /// <summary>
        /// Holds one entry per achievement group, and each value collects that group's steps in
        /// response order.
        /// </summary>
        private IDictionary<GrandAchievementsKey, GrandAchievementsData> allAchievements;


        public GameData()
        {
            BotsId = new List<string>(new[] { "588d0de8eeaa7b055aa67cc3", "588d0deeeeaa7b055aa67d52", "588d0dc8eeaa7b055aa67781" });

            _possibleScore = new[] { 21, 31, 61 };

            _nextTable = GameTables.None;
            _currentTable = GameTables.None;

            TablesData = new Dictionary<GameTables, Table>();

            AllHairsColors = new Dictionary<HairsColors, CustomizationItemData<HairsColors>>();
            AllBodyColors = new Dictionary<BodyColors, CustomizationItemData<BodyColors>>();

            AllHairs = new Dictionary<Hairs, CustomizationItemData<Hairs>>();
            AllFaces = new Dictionary<Faces, CustomizationItemData<Faces>>();
            AllTop = new Dictionary<Top, CustomizationItemData<Top>>();
            AllBottom = new Dictionary<Bottom, CustomizationItemData<Bottom>>();
            AllShoes = new Dictionary<Shoes, CustomizationItemData<Shoes>>();
            AllAccessories = new Dictionary<Accessories, CustomizationItemData<Accessories>>();

            AllBoosters = new Dictionary<Boosters, BoosterData>();
            AllPowerUp = new Dictionary<PowerUp, PowerUpData>();

            allLeaderboardsSC = new Dictionary<string, string>();

            allAchievements = new Dictionary<GrandAchievementsKey, GrandAchievementsData>();
            //temp
            TempNameForMan = new List<string>(new[] { "Adam", "Jason", "Ahmed", "Faisal" ,"Adel","Elias", "Mido", "Abbas", "Fady", "Hassan", "Tony",
                "Dawud", "Ibrahim", "Ramy","Karim","Rashid","Salem","Abood","Tariq"});
            TempNameForWoman = new List<string>(new[] { "Salwa", "Mariam", "Heba", "Nancy", "Selina", "Joelle","Aisha","Amira","Rana",
                "Sara","Irene","Monica","Rima","Reem","Dalia","leyla","lina","Amina","Randa"});
        }

        public static GameData Instance
        {
            get
            {
                // The instance is created on first access and reused afterwards, so every caller
                // shares the same dictionaries.
                return instance ?? (instance = new GameData());
            }
        }

        public string PushNotificationId { get; set; }

        /// <summary>
        /// Table Data
        /// </summary>
        public void CleareAllTables()
        {
            // Only the table catalogue is emptied; _currentTable and _nextTable keep their values.
            TablesData.Clear();
        }

        public void SetTablesData(IList<GSData> list)
        {
            // Clearing first makes each call a full replace. Without it, a reload would call Add
            // with keys that are already present and throw.
            CleareAllTables();
            foreach (GSData GS in list)
            {
                // The key comes from Enum.Parse on _id, which throws for a string that names no
                // GameTables member, and the table name is that same _id converted to TextKeys.
                // The five numeric fields are read with .Value, so each record is expected to
                // carry all of them.
                TablesData.Add((GameTables)Enum.Parse(typeof(GameTables), GS.GetString("_id")), new Table(EnumHelper.GetEnumFromString<TextKeys>(GS.GetString("_id")),
                    GS.GetInt("SwagNeed").Value,
                    GS.GetInt("EntryFee").Value,
                    GS.GetInt("Reward").Value,
                    GS.GetInt("WinXP").Value,
                    GS.GetInt("LoseXP").Value));
            }

            
        }

        public TextKeys GetTableName(GameTables id)
        {
            return TablesData[id].TableName;
        }

        public int GetTableSwagNeed(GameTables id)
        {
            return TablesData[id].SwagNeed;
        }

        public int GetTableEntryFee(GameTables id)
        {
            // None returns 0 without a lookup, so callers can ask for a fee before a table is
            // chosen. Any other id must have been loaded by SetTablesData, or the indexer throws.
            if (id == GameTables.None)
                return 0;

            return TablesData[id].EntryFee;
        }

        public int GetTableReward(GameTables id)
        {
            return TablesData[id].Reward;
        }

        public int GetTableWinXP(GameTables id)
        {
            return TablesData[id].WinXP;
        }

        public int GetTableLoaseXP(GameTables id)
        {
            return TablesData[id].LoseXP;
        }

        /// <summary>
        /// Customizations
        /// </summary>

        public void CleareAllCustomization()
        {
            AllHairs.Clear();
            AllFaces.Clear();
            AllTop.Clear();
            AllBottom.Clear();
            AllShoes.Clear();
            AllAccessories.Clear();

            AllHairsColors.Clear();
            AllBodyColors.Clear();
        }

        public void SetCustomizationItemsData(IList<GSData> list)
        {
            // Each call replaces all eight customization dictionaries, colors included.
            CleareAllCustomization();
            foreach (var GS in list)
            {
                // The category is the _id with every digit removed; for example "HC12" gives "HC"
                // and "T3" gives "T". Because the whole letter part is compared, "H" and "HC" stay
                // apart, and letter parts that match no case fall to default and are skipped.
                switch (new string((from n in GS.GetString("_id").ToCharArray()
                                    where !char.IsDigit(n)
                                    select n).ToArray()))
                {
                    case "H":
                        // Ids that convert to the None member are not stored. A repeated _id in
                        // one list would make Add throw, because the dictionary already holds that
                        // key.
                        if (GetID<Hairs>(GS.GetString("_id")) != Hairs.None)
                            AllHairs.Add(GetID<Hairs>(GS.GetString("_id")),
                                GetNewCustomizationItemData<Hairs>(GS));
                        break;
                    case "F":
                        if (GetID<Faces>(GS.GetString("_id")) != Faces.None)
                            AllFaces.Add(GetID<Faces>(GS.GetString("_id")),
                                GetNewCustomizationItemData<Faces>(GS));
                        break;
                    case "T":
                        if (GetID<Top>(GS.GetString("_id")) != Top.None)
                            AllTop.Add(GetID<Top>(GS.GetString("_id")),
                                GetNewCustomizationItemData<Top>(GS));
                        break;
                    case "B":
                        if (GetID<Bottom>(GS.GetString("_id")) != Bottom.None)
                            AllBottom.Add(GetID<Bottom>(GS.GetString("_id")),
                                GetNewCustomizationItemData<Bottom>(GS));
                        break;
                    case "S":
                        if (GetID<Shoes>(GS.GetString("_id")) != Shoes.None)
                            AllShoes.Add(GetID<Shoes>(GS.GetString("_id")),
                                GetNewCustomizationItemData<Shoes>(GS));
                        break;
                    case "A":
                        if (GetID<Accessories>(GS.GetString("_id")) != Accessories.None)
                            AllAccessories.Add(GetID<Accessories>(GS.GetString("_id")),
                                GetNewCustomizationItemData<Accessories>(GS));
                        break;
                    case "HC":
                        if (GetID<HairsColors>(GS.GetString("_id")) != HairsColors.None)
                            AllHairsColors.Add(GetID<HairsColors>(GS.GetString("_id")),
                                GetNewCustomizationItemData<HairsColors>(GS));
                        break;
                    case "BC":
                        if (GetID<BodyColors>(GS.GetString("_id")) != BodyColors.None)
                            AllBodyColors.Add(GetID<BodyColors>(GS.GetString("_id")),
                                GetNewCustomizationItemData<BodyColors>(GS));
                        break;
                    default:
                        break;
                }

            }


        }

        /// <summary>
        /// A thin wrapper so every conversion from a record's _id to an enum goes through
        /// EnumHelper the same way.
        /// </summary>
        private T GetID<T>(string id)
        {
            return EnumHelper.GetEnumFromString<T>(id);
        }

        private CustomizationItemData<T> GetNewCustomizationItemData<T>(GSData GS)
        {
            // Every customization category uses this one record layout: the id plus lvlOpen,
            // SoftCurrency, HardCurrency and Swag, each read with .Value.
            return new CustomizationItemData<T>(
                GetID<T>(GS.GetString("_id")),
                GS.GetInt("lvlOpen").Value,
                GS.GetInt("SoftCurrency").Value,
                GS.GetInt("HardCurrency").Value,
                GS.GetInt("Swag").Value);
        }

        public Hairs[] GetHairsKeys()
        {
            // ToList makes a fresh copy, so SortList reorders only that copy and the dictionary's
            // own order is untouched.
            return SortList(AllHairs.Keys.ToList());
        }

        public Faces[] GetFaceKeys()
        {
            return SortList(AllFaces.Keys.ToList());
        }

        public Top[] GetTopKeys()
        {
            return SortList(AllTop.Keys.ToList());
        }

        public Bottom[] GetBottomKeys()
        {
            return SortList(AllBottom.Keys.ToList());
        }

        public Shoes[] GetShoesKeys()
        {
            return SortList(AllShoes.Keys.ToList());
        }

        public Accessories[] GetAccessoriesKeys()
        {
            return SortList(AllAccessories.Keys.ToList());
        }

        public Boosters[] GetBoostersKeys()
        {
            return SortList(AllBoosters.Keys.ToList());
        }

        /// <summary>
        /// List.Sort uses the default comparer, which orders enums by their underlying numeric
        /// value; members with values 3, 1, 2 come back as 1, 2, 3.
        /// </summary>
        private T[] SortList<T>(List<T> list)
        {
            list.Sort();
            return list.ToArray();
        }

        public int GetOpenLvl<T>(T id)
        {
            // Dispatch uses the runtime type of id, so T may be object as long as the boxed value
            // is one of the listed enums. Each branch then converts id by name into that
            // dictionary's key type.
            if (id.GetType() == typeof(Hairs))
            {
                return GetHairDict(id).LvlOpen;
            }
            else if (id.GetType() == typeof(Faces))
            {
                return GetFaceDict(id).LvlOpen;
            }
            else if (id.GetType() == typeof(Top))
            {
                return GetTopDict(id).LvlOpen;
            }
            else if (id.GetType() == typeof(Bottom))
            {
                return GetBottomDict(id).LvlOpen;
            }
            else if (id.GetType() == typeof(Shoes))
            {
                return GetShoesDict(id).LvlOpen;
            }
            else if (id.GetType() == typeof(Accessories))
            {
                return GetAccessoriesDict(id).LvlOpen;
            }
            else if (id.GetType() == typeof(HairsColors))
            {
                return GetHairsColorsDict(id).LvlOpen;
            }
            else if (id.GetType() == typeof(Boosters))
            {
                return GetBooster(id).LvlOpen;
            }

            // Any other type, BodyColors and PowerUp among them, gets 999 rather than an
            // exception.
            return 999;
        }

        public int GetSoftPrise<T>([CanBeNull] T id)
        {
            // The is checks let a null id fall through every branch to 0, which the CanBeNull mark
            // on the parameter allows. An id matches at most one type, so the branch order does
            // not change the result.
            if (id is Hairs)
            {
                return GetHairDict(id).SoftPrise;
            }
            else if (id is Faces)
            {
                return GetFaceDict(id).SoftPrise;
            }
            else if (id is Top)
            {
                return GetTopDict(id).SoftPrise;
            }
            else if (id is Bottom)
            {
                return GetBottomDict(id).SoftPrise;
            }
            else if (id is Shoes)
            {
                return GetShoesDict(id).SoftPrise;
            }
            else if (id is Accessories)
            {
                return GetAccessoriesDict(id).SoftPrise;
            }
            else if (id is Boosters)
            {
                return GetBooster(id).SoftPrise;
            }
            else if (id is HairsColors)
            {
                return GetHairsColorsDict(id).SoftPrise;
            }

            // Types that are not listed, such as BodyColors, get a soft price of 0.
            return 0;

        }

        public int GetHardPrise<T>(T id)
        {
            // This uses the same runtime-type dispatch as GetOpenLvl, but unlisted types return 0
            // instead of 999.
            if (id.GetType() == typeof(Hairs))
            {
                return GetHairDict(id).HardPrise;
            }
            else if (id.GetType() == typeof(Faces))
            {
                return GetFaceDict(id).HardPrise;
            }
            else if (id.GetType() == typeof(Top))
            {
                return GetTopDict(id).HardPrise;
            }
            else if (id.GetType() == typeof(Bottom))
            {
                return GetBottomDict(id).HardPrise;
            }
            else if (id.GetType() == typeof(Shoes))
            {
                return GetShoesDict(id).HardPrise;
            }
            else if (id.GetType() == typeof(Accessories))
            {
                return GetAccessoriesDict(id).HardPrise;
            }
            else if (id.GetType() == typeof(HairsColors))
            {
                return GetHairsColorsDict(id).HardPrise;
            }
            else if (id.GetType() == typeof(Boosters))
            {
                return GetBooster(id).HardPrise;
            }

            return 0;
        }
        public int GetSwag<T>(T id)
        {
            // Only the six clothing categories are read here; colors and boosters fall through to
            // 0.
            if (id.GetType() == typeof(Hairs))
            {
                return GetHairDict(id).Swag;
            }
            else if (id.GetType() == typeof(Faces))
            {
                return GetFaceDict(id).Swag;
            }
            else if (id.GetType() == typeof(Top))
            {
                return GetTopDict(id).Swag;
            }
            else if (id.GetType() == typeof(Bottom))
            {
                return GetBottomDict(id).Swag;
            }
            else if (id.GetType() == typeof(Shoes))
            {
                return GetShoesDict(id).Swag;
            }
            else if (id.GetType() == typeof(Accessories))
            {
                return GetAccessoriesDict(id).Swag;
            }

            return 0;

        }

        /// <summary>
        /// The three booster getters go straight to GetBooster, so id must name a loaded booster,
        /// and none of them has a fallback value.
        /// </summary>
        public int GetXPBoost<T>(T id)
        {
            return GetBooster(id).EXBoost;
        }

        public int GetSoftBoost<T>(T id)
        {
            return GetBooster(id).CurrencyBoost;
        }

        public int GetTimeBoost<T>(T id)
        {
            return GetBooster(id).Hours;
        }



        private CustomizationItemData<Hairs> GetHairDict<T>(T id)
        {
            // id is converted through its name because T is open here. A Hairs id goes back to the
            // same key, while an id of another type resolves here only if its name matches a Hairs
            // key.
            return AllHairs[EnumHelper.GetEnumFromString<Hairs>(id.ToString())];
        }

        private CustomizationItemData<Faces> GetFaceDict<T>(T id)
        {
            return AllFaces[EnumHelper.GetEnumFromString<Faces>(id.ToString())];
        }

        private CustomizationItemData<Top> GetTopDict<T>(T id)
        {
            return AllTop[EnumHelper.GetEnumFromString<Top>(id.ToString())];
        }

        private CustomizationItemData<Bottom> GetBottomDict<T>(T id)
        {
            return AllBottom[EnumHelper.GetEnumFromString<Bottom>(id.ToString())];
        }

        private CustomizationItemData<Shoes> GetShoesDict<T>(T id)
        {
            return AllShoes[EnumHelper.GetEnumFromString<Shoes>(id.ToString())];
        }

        private CustomizationItemData<Accessories> GetAccessoriesDict<T>(T id)
        {
            return AllAccessories[EnumHelper.GetEnumFromString<Accessories>(id.ToString())];
        }

        private CustomizationItemData<HairsColors> GetHairsColorsDict<T>(T id)
        {
            return AllHairsColors[EnumHelper.GetEnumFromString<HairsColors>(id.ToString())];
        }

        private BoosterData GetBooster<T>(T id)
        {
            // This applies the same by-name conversion as the customization lookups, but to the
            // boosters dictionary.
            var temp = id.ToString();
            return AllBoosters[EnumHelper.GetEnumFromString<Boosters>(temp)];
        }


        /// <summary>
        /// Booster
        /// </summary>

        public void CleareAllBoostars()
        {
            AllBoosters.Clear();
        }
        public void SetBoostersData(IList<GSData> list)
        {

            // Each load replaces all boosters. A booster record carries lvlOpen, both prices,
            // XPBoost, CurrencyBoost and Hours.
            CleareAllBoostars();
            foreach (var GS in list)
            {
                AllBoosters.Add(GetID<Boosters>(GS.GetString("_id")),
                    new BoosterData(
                    GetID<Boosters>(GS.GetString("_id")),
                    GS.GetInt("lvlOpen").Value,
                    GS.GetInt("SoftCurrency").Value,
                    GS.GetInt("HardCurrency").Value,
                    GS.GetInt("XPBoost").Value,
                    GS.GetInt("CurrencyBoost").Value,
                    GS.GetInt("Hours").Value));
            }


        }

        /// <summary>
        /// PowerUp
        /// </summary>

        public PowerUpData GetPowerUp(PowerUp id)
        {
            // There is no fallback, so a power-up missing from the last SetPowerUp load makes the
            // indexer throw.
            return AllPowerUp[id];
        }


        public void AllPowerDelate()
        {
            AllPowerUp.Clear();
        }
        public void SetPowerUp(IList<GSData> list)
        {
            // The dictionary is cleared before the refill. A power-up record has only _id and
            // Prise.
            AllPowerDelate();

            foreach (var GS in list)
            {
                AllPowerUp.Add(GetID<PowerUp>(GS.GetString("_id")),
                    new PowerUpData(
                    GetID<PowerUp>(GS.GetString("_id")),
                    GS.GetInt("Prise").Value
                    ));
            }
        }

        /// <summary>
        /// LeadersBorads
        /// </summary>
        public void SetLeaderboardsSC(ListLeaderboardsResponse response)
        {
            // Clearing first keeps a repeated listing from throwing on keys that were added by the
            // last call.
            allLeaderboardsSC.Clear();
            foreach (ListLeaderboardsResponse._Leaderboard leaderboard in response.Leaderboards)
            {

                // Global boards match a fixed short code, and local ones match the player's
                // country from PlayerData; a country "X" matches "localTotal.country.X". The
                // country must be known before this runs, and boards that match none of the four
                // names are ignored.
                if (leaderboard.ShortCode == "globalTotal")
                    allLeaderboardsSC.Add("globalTotal", leaderboard.ShortCode);
                else if (leaderboard.ShortCode == ("localTotal.country." + PlayerData.Instance.GetLocationCountry()))
                    allLeaderboardsSC.Add("localTotal", leaderboard.ShortCode);
                else if (leaderboard.ShortCode == "globalWeekly")
                    allLeaderboardsSC.Add("globalWeekly", leaderboard.ShortCode);
                else if (leaderboard.ShortCode == ("localWeekly.country." + PlayerData.Instance.GetLocationCountry()))
                    allLeaderboardsSC.Add("localWeekly", leaderboard.ShortCode);

            }
        }

        public List<string> GetAllLeaderboards()
        {
            // Returns a new list of the stored short codes, so edits to it do not touch the map;
            // before any load it is empty.
            return new List<string>(allLeaderboardsSC.Values);
        }

        public string GetLeaderboardsSC(LeaderboardsSC sc)
        {
            // A missing entry returns the string "none" instead of throwing. FriendsTotal reads
            // the globalTotal entry and FriendsWeekly reads the globalWeekly entry, so both
            // friends cases return the global short codes.
            switch (sc)
            {
                case LeaderboardsSC.GlobalTotal:
                    return allLeaderboardsSC.ContainsKey("globalTotal") ? allLeaderboardsSC["globalTotal"] : "none";
                case LeaderboardsSC.LocalTotal:
                    return allLeaderboardsSC.ContainsKey("localTotal") ? allLeaderboardsSC["localTotal"] : "none";
                case LeaderboardsSC.FriendsTotal:
                    return allLeaderboardsSC.ContainsKey("globalTotal") ? allLeaderboardsSC["globalTotal"] : "none";
                case LeaderboardsSC.FriendsWeekly:
                    return allLeaderboardsSC.ContainsKey("globalWeekly") ? allLeaderboardsSC["globalWeekly"] : "none";
                case LeaderboardsSC.LocalWeekly:
                    return allLeaderboardsSC.ContainsKey("localWeekly") ? allLeaderboardsSC["localWeekly"] : "none";
                case LeaderboardsSC.GlobalWeekly:
                    return allLeaderboardsSC.ContainsKey("globalWeekly") ? allLeaderboardsSC["globalWeekly"] : "none";
            }
            // Reached only for values outside the six listed cases.
            return "none";
        }


        //achievements

        /// <summary>
        /// return true if dataO less than dataN
        /// </summary>
        private bool CheckDate(string dataO, string dataN)
        {
            // An empty old value counts as older than any new one, so the first comparison passes.
            if (dataO == string.Empty)
                return true;
            // Everything up to and including the last '.' is dropped and the rest is parsed, so
            // "a.b.<date>" is compared on <date> alone. A value with no '.' is parsed whole,
            // because LastIndexOf returns -1 and Remove(0, 0) removes nothing.
            var oldDate = DateTime.Parse(dataO.Remove(0, dataO.LastIndexOf('.') + 1));
            var newDate = DateTime.Parse(dataN.Remove(0, dataN.LastIndexOf('.') + 1));

            // Only a strictly later new date returns true; equal dates return false.
            if ((newDate - oldDate) > TimeSpan.Zero)
                return true;

            return false;
        }

        public void SetAchievements(ListAchievementsResponse response)
        {
            // The groups are cleared first, so a second load replaces the steps rather than
            // adding them again.
            allAchievements.Clear();
            foreach (ListAchievementsResponse._Achievement achievement in response.Achievements)
            {

                // The group key is the step key's name minus its last two characters, so a key
                // named Wins01 belongs to group Wins. Every step name therefore needs a
                // two-character suffix on top of its group's name.
                AchievementsKey key = EnumHelper.GetEnumFromString<AchievementsKey>(achievement.ShortCode);
                GrandAchievementsKey grandKey = EnumHelper.GetEnumFromString<GrandAchievementsKey>(key.ToString().Remove(key.ToString().Length - 2));
                // Name and Description are read as TextKeys member names, not as display text.
                TextKeys nameKey = EnumHelper.GetEnumFromString<TextKeys>(achievement.Name);
                TextKeys descriptionKey = EnumHelper.GetEnumFromString<TextKeys>(achievement.Description);
                string map = "R" + key;
                // Script data holds a list for each step under "R" plus the key name. Element 0 is
                // the step's count and element 1 is its reward, so each list needs at least two
                // entries.
                int count = response.ScriptData.GetIntList(map)[0];
                int reward = response.ScriptData.GetIntList(map)[1];

                // A group is created when its first step appears, and later steps are appended to
                // it in response order.
                if (!allAchievements.ContainsKey(grandKey))
                    allAchievements.Add(grandKey, new GrandAchievementsData(grandKey));

                allAchievements[grandKey].AddOneStep(new AchievementsData(key, nameKey, descriptionKey, count, reward));


            }
        }


        public IDictionary<GrandAchievementsKey, GrandAchievementsData> GetAchievements()
        {
            // Returns the dictionary itself, not a copy, so callers see later reloads, and any
            // change they make alters this store.
            return allAchievements;
        }

        public int GetScore(int id)
        {
            // Ids inside the array map directly: 0 gives 21, 1 gives 31 and 2 gives 61. A larger
            // id falls back to index 0, so 5 gives 21.
            return _possibleScore.Length > id ? _possibleScore[id] : _possibleScore[0];
        }

        public void PlayAgane()
        {
            // Marks the table just played as the next one, which holds until SetCurrenTable runs
            // again.
            _nextTable = _currentTable;
        }

        public void SetCurrenTable(GameTables key)
        {
            _currentTable = key;
            // Setting a new current table clears any pending replay, so PlayAgane has to come
            // after this call to take effect.
            _nextTable = GameTables.None;
        }

        public GameTables GetNexTable()
        {
            return _nextTable;
        }

        public GameTables GetCurrentTable()
        {
            return _currentTable;
        }

        public IList<string> GetBotsId()
        {
            return BotsId;
        }

        /// <summary>
        /// Only items whose LvlOpen equals level are listed, meaning items opened exactly at that
        /// level. Names come in the order hairs, faces, tops, bottoms, shoes, accessories, and
        /// colors and boosters are never included.
        /// </summary>
        public List<string> GetUnlockedItems(int level)
        {
            List<string> unlockedItems = new List<string>();
            foreach (var item in AllHairs)
            {
                if (item.Value.LvlOpen == level)
                    unlockedItems.Add(item.Value.Id.ToString());
            }
            foreach (var item in AllFaces)
            {
                if (item.Value.LvlOpen == level)
                    unlockedItems.Add(item.Value.Id.ToString());
            }
            foreach (var item in AllTop)
            {
                if (item.Value.LvlOpen == level)
                    unlockedItems.Add(item.Value.Id.ToString());
            }
            foreach (var item in AllBottom)
            {
                if (item.Value.LvlOpen == level)
                    unlockedItems.Add(item.Value.Id.ToString());
            }
            foreach (var item in AllShoes)
            {
                if (item.Value.LvlOpen == level)
                    unlockedItems.Add(item.Value.Id.ToString());
            }
            foreach (var item in AllAccessories)
            {
                if (item.Value.LvlOpen == level)
                    unlockedItems.Add(item.Value.Id.ToString());
            }

            return unlockedItems;
        }
    }
}
