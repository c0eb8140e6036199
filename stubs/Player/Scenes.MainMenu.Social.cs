// Stand-in for the MainMenu scene (see Scenes.cs): achievements, leaderboards, friends, gifts, inbox and profile.
using Tarneeb.Customization.Friends;
using Tarneeb.Enums;
using Tarneeb.Localization;
using Tarneeb.MainMenu;
using Tarneeb.MainMenu.Friends;
using Tarneeb.MainMenu.Mail;
using Tarneeb.Utils;
using UnityEngine;

namespace Tarneeb.Player
{
    public static partial class Scenes
    {
        private static void MenuSocial()
        {
            // Achievements: one row per chain, copied from the template.
            var achievements = Window<AchievementsWindow>(WindowsType.Achievements);
            var row = Add<AchievementsItem>("Achievement", achievements);
            var share = Add<tk2dButton>("Sharing", row);
            share.gameObject.AddComponent<BoxCollider>();
            Hidden("mask", share);
            Set(row, "_facebookShareButton", share);
            Set(row, "stars", new[] { Add<tk2dSprite>("Star1", row), Add<tk2dSprite>("Star2", row), Add<tk2dSprite>("Star3", row) });
            var prize = new GameObject("Prize");
            prize.transform.SetParent(row.transform);
            Add<TextMeshLocalization>("Gems", prize.transform);
            Set(row, "prize", prize);
            Set(row, "claimButton", MessageButton("Claim", row, row, "ClaimReward").gameObject);
            Set(achievements, "example", row.gameObject);

            // Leaderboards: board (global, country, friends) and period (total, weekly) toggles.
            var leaderboard = Window<LeaderboardWindow>(WindowsType.Leaderboard);
            Set(leaderboard, "toggleButtonGroupBorderType", SocialToggles("Board", leaderboard, "Global", "Country", "Friends"));
            Set(leaderboard, "toggleButtonGroupTotalWeekly", SocialToggles("Period", leaderboard, "Total", "Weekly"));
            Set(leaderboard, "myItem", Add<LeaderboardItem>("MyRow", leaderboard));
            var boardContent = SocialContent(leaderboard);
            Set(leaderboard, "Content", boardContent);
            Set(leaderboard, "Example", Add<LeaderboardItem>("Row", boardContent.transform).gameObject);
            Set(leaderboard, "_facebookShareButton", Add<tk2dButton>("Sharing", leaderboard));

            // Friends: tab 0 the friend list, 1 requests and search, 2 Facebook invite.
            var friends = Window<FriendWindow>(WindowsType.Friend);
            var tabs = SocialToggles("Tabs", friends, "FriendsTab", "RequestsTab", "InviteTab");
            Set(friends, "Panel", tabs);
            var all = Add<ShowAllFriends>("AllFriends", friends);
            Set(all, "toggleButtonGroup", tabs);
            Set(all, "content", SocialContent(all));
            Set(all, "Example", SocialFriendRow(all, true));
            Set(all, "sendAllFriendsButton", Add<tk2dButton>("SendAll", all));
            Set(all, "friendNameInputField", Add<EnterTextFix>("FilterInput", all));
            Set(all, "tarnibMassage", Add<TextMeshLocalization>("Message", all).gameObject);
            var requests = Add<FriendsRequest>("Requests", friends);
            Set(requests, "content", SocialContent(requests));
            Set(requests, "Example", SocialFriendRow(requests, false));
            Set(requests, "findFriendsButton", Add<EnterTextFix>("FindInput", requests));
            MessageButton("Find", requests, requests, "FindFriend");
            MessageButton("AcceptAll", requests, requests, "AcceptAll");
            var invite = Add<Invite>("Invite", friends);
            Set(invite, "_inviteFromFacebookButton", Add<tk2dButton>("Share", invite));
            Set(friends, "AllWindow", new[] { all.gameObject, requests.gameObject, invite.gameObject });
            foreach (var panel in new Component[] { all, requests, invite }) { panel.gameObject.SetActive(false); }

            var profile = Window<FriendProfile>(WindowsType.FriendProfile);
            var man = Add<ShowFriendCustomization>("Man", profile);
            Set(man, "Man", true);
            Set(profile, "manObj", man);
            Set(profile, "womanObj", Add<ShowFriendCustomization>("Woman", profile));
            MessageButton("RemoveFriend", profile, profile, "RemoveFriendRequest");
            MessageButton("SendGift", profile, profile, "SendGiftToFriend");

            // Mail: tab 0 received gifts, tab 1 invite rewards.
            var mail = Window<MailWindow>(WindowsType.Mail);
            Set(mail, "Panel", SocialToggles("Tabs", mail, "GiftsTab", "InboxTab"));
            var gifts = Add<GiftsRequest>("Gifts", mail);
            var giftContent = SocialContent(gifts);
            Set(gifts, "content", giftContent);
            Set(gifts, "giftItemPrefab", SocialGiftRow(giftContent.transform));
            Add<TMPro.TextMeshPro>("GiftsCounterValue", gifts);
            var acceptAll = Add<tk2dButton>("AcceptAndSendAllGiftsButton", gifts);
            acceptAll.gameObject.AddComponent<BoxCollider>();
            Set(gifts, "acceptAndSendAllGiftsButton", acceptAll);
            Set(gifts, "friendNameInputField", Add<EnterTextFix>("FilterInput", gifts));
            var inbox = Add<InboxRequest>("Inbox", mail);
            Set(inbox, "InboxItemPrefab", SocialGiftRow(inbox.transform));
            Set(inbox, "AcceptAndSendAllInboxButton", Add<tk2dButton>("AcceptAllInbox", inbox));
            Set(mail, "AllWindow", new[] { gifts.gameObject, inbox.gameObject });
            gifts.gameObject.SetActive(false);
            inbox.gameObject.SetActive(false);

            // Profile, with the country shown on it and the flag list it opens.
            var me = Window<ProfileWindow>(WindowsType.Profile);
            Set(me, "changeAvatarButton", Add<tk2dButton>("Change-Avatar-Button", me));
            var countries = Add<SelectCountry>("SelectCountry");
            var flag = Add<SelectCountryItem>("Flag", countries);
            Add<tk2dSprite>("Icon", flag);
            Set(countries, "FlagItem", flag.gameObject);
            countries.gameObject.SetActive(false);
            Set(Add<ShowCountry>("ShowCountry", me), "SelectCountry", countries);
            // The change-name window that the name's button opens; its Done sends the typed name.
            var rename = Add<EnterNickname>("ChangeNameWindow", me);
            MessageButton("Done", rename, rename, "PressDone");
            rename.gameObject.SetActive(false);
            var opener = Add<Tarneeb.MainMenu.ChangeName.OpenWindow>("ChangeName", me);
            Set(opener, "m_WhotActive", rename.gameObject);
            MessageButton("ChangeNameButton", opener, opener, "Active");
        }

        /// <summary>A friend row template: list rows (gift, profile) or request rows (accept, decline).</summary>
        private static FriendsItem SocialFriendRow(Component panel, bool friendItem)
        {
            var item = Add<FriendsItem>("Friend", panel.transform.Find("Content"));
            Set(item, "friendItem", friendItem);
            MessageButton("Profile", item, item, "ClickMe");
            if (friendItem)
            {
                MessageButton("Gift", item, item, "OnSendGiftButtonClick");
            }
            else
            {
                var accept = MessageButton("Accept", item, item, "TryAddFriend");
                Hidden("Accepted", accept);
                var decline = MessageButton("Decline", item, item, "TryRemoveFriend");
                Hidden("Declined", decline);
                Set(item, "button1", accept.gameObject);
                Set(item, "button2", decline.gameObject);
            }
            item.gameObject.SetActive(false);
            return item;
        }

        /// <summary>A gift or invite row template (GiftItem) with its accept and profile buttons.</summary>
        private static GameObject SocialGiftRow(Transform parent)
        {
            var item = Add<GiftItem>("Gift", parent);
            MessageButton("Accept", item, item, "AcceptGift");
            MessageButton("Profile", item, item, "OpenFriendProfile");
            item.gameObject.SetActive(false);
            return item.gameObject;
        }

        /// <summary>The list holder; its first child is the row template the lists keep.</summary>
        private static GameObject SocialContent(Component parent)
        {
            var content = new GameObject("Content");
            content.transform.SetParent(parent.transform);
            return content;
        }

        /// <summary>A toggle group with one toggle child per name.</summary>
        private static tk2dUIToggleButtonGroup SocialToggles(string name, Component parent, params string[] toggles)
        {
            var group = Add<tk2dUIToggleButtonGroup>(name, parent);
            foreach (string toggle in toggles) { Add<tk2dUIToggleButton>(toggle, group); }
            return group;
        }
    }
}
