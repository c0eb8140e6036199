using System.Collections.Generic;
using Tarneeb.Customization.Friends;
using Tarneeb.Data;
using Tarneeb.Data.Friends;
using UnityEngine;

/// <summary>
/// Friend list of the CustomizeScreenShot page: one FriendCustomizationItem per friend, rebuilt
/// from the Example template on each enable. Clicking a friend highlights it and, once the
/// friend's full data has arrived, shows that friend's outfit beside the player.
/// </summary>
public class CustomizationFriendsPanel : MonoBehaviour
{
    public static CustomizationFriendsPanel instance;

    [SerializeField] private GameObject Content;
    [SerializeField] private GameObject Example;
    [SerializeField] private ShowFriendCustomization manObj;
    [SerializeField] private ShowFriendCustomization womanObj;

    private const float Space = -2f;
    private readonly List<FriendCustomizationItem> items = new List<FriendCustomizationItem>();

    private void Awake()
    {
        instance = this;
    }

    private void OnEnable()
    {
        foreach (FriendCustomizationItem item in items)
        {
            Destroy(item.gameObject);
        }
        items.Clear();

        Example.SetActive(false);
        Vector3 position = Example.transform.localPosition;
        foreach (FriendData friend in PlayerData.Instance.GetAllFriends().Values)
        {
            GameObject obj = Instantiate(Example);
            obj.transform.parent = Content.transform;
            obj.transform.localPosition = new Vector3(position.x, position.y + items.Count * Space, position.z);
            FriendCustomizationItem item = obj.GetComponent<FriendCustomizationItem>();
            item.SetData(friend.GetId(), friend.GetName());
            items.Add(item);
        }
    }

    public void SetSelected(string id)
    {
        foreach (FriendCustomizationItem item in items)
        {
            item.SetSelected(item.id == id);
        }
    }

    /// <summary>
    /// Sex 1 uses the man model, any other the woman model, as in FriendProfile.
    /// </summary>
    public void SetFriendCharacter(string id)
    {
        FriendData friend = PlayerData.Instance.GetFriend(id);
        ShowFriendCustomization character = friend.GetSex() == 1 ? manObj : womanObj;
        (friend.GetSex() == 1 ? womanObj : manObj).HideMe();
        character.ShowMe(friend.GetHairs(), friend.GetFace(), friend.GetTop(), friend.GetBottom(),
            friend.GetShoes(), friend.GetAccessories(), friend.GetHairsColor(), friend.GetBodyColors());
    }
}
