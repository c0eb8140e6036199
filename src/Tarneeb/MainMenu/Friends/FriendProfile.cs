/*
 * Shows another player's profile from locally held friend data. Open looks up the player by the id
 * in Param[0] and, if found, dresses the male or female model, fills level, flag, name, stats and
 * win rate, and requests the avatar. The gift and remove actions reuse the friendData stored by
 * Open, so they rely on an earlier Open that found the player.
 */
using UnityEngine;
using Tarneeb.Customization.Friends;
using Tarneeb.Data;
using Tarneeb.Data.Friends;
using Tarneeb.Enums;
using Tarneeb.Localization;
using Tarneeb.MainMenu.Avatar;
using Tarneeb.Server;

namespace Tarneeb.MainMenu.Friends
{
    public class FriendProfile : Window
    {
        [SerializeField] private ShowFriendCustomization manObj;
        [SerializeField] private ShowFriendCustomization womanObj;
        [SerializeField] private TextMeshLocalization friendsName;
        [SerializeField] private TextMeshLocalization swagPoints;
        [SerializeField] private TextMeshLocalization softCurrency;
        [SerializeField] private TextMeshLocalization lvl;
        [SerializeField] private TextMeshLocalization playTime;
        [SerializeField] private TextMeshLocalization trophies;
        [SerializeField] private TextMeshLocalization games;
        [SerializeField] private TextMeshLocalization win;
        [SerializeField] private tk2dSprite flag;
        [SerializeField] private GameObject noFriend;
        [SerializeField] private tk2dButton sendGiftButton;
        [SerializeField] private ProfileAvatarUIObject avatar;

        private FriendData friendData;
        
        protected override void Open()
        {
            
            friendData = PlayerData.Instance.GetFriend(Param[0].ToString());
            // An unknown id returns at once, leaves every field from the previous profile
            // untouched and sets friendData to null.
            if (friendData == null)
                return;
            // The noFriend object is shown when this player is not in the local friend list.
            noFriend.SetActive(!PlayerData.Instance.CheckFriend(friendData.GetId()));
            
            ShowFriendCustomization ChoseCharacter;
            // Sex 1 selects the male model. Any other value selects the female one, and the unused
            // model is hidden.
            if (friendData.GetSex() == 1)
            {
                ChoseCharacter = manObj;
                womanObj.HideMe();
            }
            else
            {
                manObj.HideMe();
                ChoseCharacter = womanObj;
            }

            ChoseCharacter.ShowMe(
                friendData.GetHairs(),
                friendData.GetFace(),
                friendData.GetTop(),
                friendData.GetBottom(),
                friendData.GetShoes(),
                friendData.GetAccessories(),
                friendData.GetHairsColor(),
                friendData.GetBodyColors());
            lvl.SetText(TextKeys.MM1, friendData.GetLvl(), string.Empty);
            // The text form of the country value is used directly as the flag sprite name.
            flag.SetSprite(friendData.GetCountry().ToString());

            friendsName.SetString(friendData.GetName().ToUpper(), true);
            swagPoints.SetString(friendData.GetSwagPoits());
            softCurrency.SetString(friendData.GetSoftCurrency());
            playTime.SetText(TextKeys.UP1, friendData.GetPlayTimeInWeeks(), string.Empty);

            games.SetString(friendData.GetGames());
            trophies.SetString(friendData.GetTrophies());

            avatar.AvatarRequest(friendData.GetId());

            // The win rate is skipped at zero games to avoid dividing by zero. For example, 3 wins
            // in 8 games is 37.5, which the format prints with no decimals as 38%. Rates below 1
            // show 0%, because the #### pattern would print nothing for a value that rounds to
            // zero.
            if (friendData.GetGames() != 0)
            {
                float winPercent = (float)friendData.GetWin() / (float)friendData.GetGames() * 100;
                if (winPercent >= 1.0f)
                    win.SetString(string.Format("{0:####}%", winPercent));
                else
                    win.SetString("0%");
            }
            else
                win.SetString("0%");
        }

        public void SendGiftToFriend() => GiftsMethods.SendGiftToFriend(friendData.GetId());

        private void RemoveFriendRequest()
        {
            // An accepted friend is removed on the server and then locally. Otherwise, any pending
            // request from this player is declined and dropped from local data once the server
            // answers.
            if (PlayerData.Instance.CheckFriend(friendData.GetId()))
                ServerData.Instance.RemoveFriendRequest(friendData.GetId(), RemoveFriend);
            else if (PlayerData.Instance.CheckFriendRequest(friendData.GetId()) !=null)
            {
                string friendRequestId = PlayerData.Instance.CheckFriendRequest(friendData.GetId());
                ServerData.Instance.DeclineFriendRequest(friendRequestId, () =>
                {
                    PlayerData.Instance.RemoveFriendsRequest(friendRequestId);
                });
            }
        }

        private void RemoveFriend()
        {
            PlayerData.Instance.RemoveFriend(friendData.GetId());
            noFriend.SetActive(!PlayerData.Instance.CheckFriend(friendData.GetId()));
        }
    }
}
