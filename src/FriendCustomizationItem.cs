/*
 * Drives one friend row in the customization friends panel. SetData stores the id, shows the name
 * and requests the avatar. A click reports the id to the panel and, when the id is set, fetches
 * the friend's full data, saves it to player data and then asks the panel to show that friend's
 * character. SetSelected swaps the row's background sprite.
 */
using Tarneeb.Localization;
using Tarneeb.MainMenu.Avatar;
using Tarneeb.Server;
using Tarneeb.Utils;
using UnityEngine;

public class FriendCustomizationItem : MonoBehaviour
{
    public TextMeshLocalization friendsName;
    public ProfileAvatarUIObject friendAvatar;
    public string id;

    public FriendCustomizationItem()
    {
    }

    private void ClickedMe()
    {
        CustomizationFriendsPanel.instance.SetSelected(id);
        if (id != null)
            ServerData.Instance.GetFullFriendData(id, new System.Action<GameSparks.Api.Responses.LogEventResponse>(this.ShowFriendProfile));
    }

    public void SetData(string id, string name)
    {
        this.gameObject.SetActive(true);
        this.id = id;
        this.friendsName.SetString(name, true);
        // The avatar is searched for among the children only when no reference was assigned, and
        // the result is kept for later calls.
        if (this.friendAvatar == null)
            this.friendAvatar = this.gameObject.GetComponentInChildren<ProfileAvatarUIObject>();
        this.friendAvatar.AvatarRequest(id);
    }

    private void ShowFriendProfile(GameSparks.Api.Responses.LogEventResponse response)
    {
        Tarneeb.Data.PlayerData.Instance.UpdateFriends(this.id, response);
        CustomizationFriendsPanel.instance.SetFriendCharacter(this.id);
    }

    public void SetSelected(bool active)
    {
        ChildObjectHelper.GetChildObjectByName(this.gameObject, "panel").GetComponent<tk2dSlicedSprite>().SetSprite(active ? "BG21" : "BG19");
    }
}
