using System;
using GameSparks.Core;
using Tarneeb.Enums;
using Tarneeb.Utils;

namespace Tarneeb.Data.Friends
{
    /// <summary>
    /// A friend, a friend request or a found player. The list replies give the short record; the
    /// rest of the profile arrives with UpdateData and stays None or 0 until then.
    /// </summary>
    public class FriendData
    {
        private static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        private string id;
        private string name;
        private int trophies;
        private long lastLogin;
        private bool isFriend;
        private string uploadId;
        private int sex;
        private bool online;

        private int lvl;
        private int games;
        private int win;
        private int swagPoints;
        private int softCurrency;
        private long creationDate;
        private Country country = Country.None;
        private Hairs hairs = Hairs.None;
        private Faces face = Faces.None;
        private Top top = Top.None;
        private Bottom bottom = Bottom.None;
        private Shoes shoes = Shoes.None;
        private Accessories accessories = Accessories.None;
        private HairsColors hairsColor = HairsColors.None;
        private BodyColors bodyColors = BodyColors.None;

        /// <summary>
        /// isFriend is true for friends; for a request it is the server's myRequest flag, true
        /// when the player sent it. lastLogin is in milliseconds since 1970 (UTC).
        /// </summary>
        public FriendData(string id, string name, int trophies, long lastLogin, bool isFriend, string uploadId, int sex)
        {
            this.id = id;
            this.name = name;
            this.trophies = trophies;
            this.lastLogin = lastLogin;
            this.isFriend = isFriend;
            this.uploadId = uploadId;
            this.sex = sex;
        }

        /// <summary>
        /// Reads the FriendDetalis reply's script data: the profile under "playerData", with the
        /// outfit under its "clothes" as in the table's player metadata. Missing numbers become 0
        /// and missing names None.
        /// </summary>
        public void UpdateData(GSData data)
        {
            GSData player = data.GetGSData("playerData");
            name = player.GetString("name");
            trophies = player.GetInt("trophies") ?? 0;
            lastLogin = player.GetLong("lastLogin") ?? 0;
            uploadId = player.GetString("uploadId");
            sex = player.GetInt("sex") ?? 0;
            lvl = player.GetInt("lvl") ?? 0;
            games = player.GetInt("games") ?? 0;
            win = player.GetInt("win") ?? 0;
            swagPoints = player.GetInt("swag") ?? 0;
            softCurrency = player.GetInt("softCurrency") ?? 0;
            creationDate = player.GetLong("creationDate") ?? 0;
            country = player.GetString("country").GetEnumFromString<Country>();

            GSData clothes = player.GetGSData("clothes");
            hairs = clothes.GetString("hair").GetEnumFromString<Hairs>();
            face = clothes.GetString("face").GetEnumFromString<Faces>();
            top = clothes.GetString("top").GetEnumFromString<Top>();
            bottom = clothes.GetString("bottom").GetEnumFromString<Bottom>();
            shoes = clothes.GetString("shoes").GetEnumFromString<Shoes>();
            accessories = clothes.GetString("accessory").GetEnumFromString<Accessories>();
            hairsColor = clothes.GetString("hairColor").GetEnumFromString<HairsColors>();
            bodyColors = clothes.GetString("bodyColor").GetEnumFromString<BodyColors>();
        }

        public void UpdateOnlineStatus(bool isOnline)
        {
            online = isOnline;
        }

        public string GetId()
        {
            return id;
        }

        public string GetName()
        {
            return name;
        }

        public string GetAvatarUploadID()
        {
            return uploadId;
        }

        public bool GetIsFriend()
        {
            return isFriend;
        }

        public bool GetOnlineStatus()
        {
            return online;
        }

        public DateTime GetLastLogin()
        {
            return epoch.AddMilliseconds(lastLogin);
        }

        public int GetTrophies()
        {
            return trophies;
        }

        public int GetSex()
        {
            return sex;
        }

        public int GetLvl()
        {
            return lvl;
        }

        /// <summary>
        /// Whole weeks since the account was made, counted as PlayerData counts the player's own.
        /// </summary>
        public int GetPlayTimeInWeeks()
        {
            return (DateTime.Now - epoch.AddMilliseconds(creationDate)).Days / 7;
        }

        public int GetGames()
        {
            return games;
        }

        public int GetWin()
        {
            return win;
        }

        public int GetSwagPoits()
        {
            return swagPoints;
        }

        public int GetSoftCurrency()
        {
            return softCurrency;
        }

        public Country GetCountry()
        {
            return country;
        }

        public Hairs GetHairs()
        {
            return hairs;
        }

        public Faces GetFace()
        {
            return face;
        }

        public Top GetTop()
        {
            return top;
        }

        public Bottom GetBottom()
        {
            return bottom;
        }

        public Shoes GetShoes()
        {
            return shoes;
        }

        public Accessories GetAccessories()
        {
            return accessories;
        }

        public HairsColors GetHairsColor()
        {
            return hairsColor;
        }

        public BodyColors GetBodyColors()
        {
            return bodyColors;
        }
    }
}
