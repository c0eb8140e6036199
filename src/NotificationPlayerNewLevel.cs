/*
 * Fills a level-up pop-up with a localized title, a description formatted with the player's
 * current level, and a horizontal strip of icons for the items unlocked at that level. ShowMe
 * reads the notification data, asks GameData for the unlocked item ids and builds one copy of a
 * template per id inside _container. ClickNext and ClickPrev then slide the container by one slot,
 * so each item in turn lines up where the first one started. NextAction, inherited from
 * NotificationWindow, receives the data's callback so the base button handlers can report the
 * player's choice.
 */
using System.Collections.Generic;
using Tarneeb.Data;
using Tarneeb.Localization;
using Tarneeb.MainMenu;
using Tarneeb.Notification;
using UnityEngine;

public class NotificationPlayerNewLevel : NotificationWindow
{
    [SerializeField] private TextMeshLocalization _title;
    [SerializeField] private TextMeshLocalization _description;
    [SerializeField] private GameObject _effect;

    [SerializeField] private GameObject _manItem;
    [SerializeField] private GameObject _womanItem;
    [SerializeField] private GameObject _boosterItem;
    [SerializeField] private Transform _container;
    [SerializeField] private float SpaceX;
    [SerializeField] private int SpaceCounter;

    private GameObject _activeItem;
    private List<string> _unlockedItemsList = new List<string>();
    private int _currentItemIndex;

    /// <summary>
    /// Width of one item slot in container-local units. Copies are placed at x = 0, 2.5, 5 and so
    /// on, and paging moves the container by the same step.
    /// </summary>
    private readonly float _oneElementSize = 2.5f;

    public override void ShowMe<T>(T data)
    {
        NewLvlNotificationData notifData = data as NewLvlNotificationData;
        // Null or any other data type closes the window at once, and HideMe then lets the
        // notification manager open the next queued notice.
        if (notifData == null)
        {
            HideMe();
            return;
        }
        _title.SetText(notifData.GetTitle());
        _description.SetText(notifData.GetDescriptionKey(), PlayerData.Instance.GetLVL());
        _effect.SetActive(true);
        NextAction = notifData.GetNextAction();
        
        _unlockedItemsList = GameData.Instance.GetUnlockedItems(PlayerData.Instance.GetLVL());
        // A null or empty list builds no items.
        if (_unlockedItemsList != null && _unlockedItemsList.Count > 0)
        {
            CreateUnlockedItems(PlayerData.Instance.GetSex());
        }

        gameObject.SetActive(true);
    }

    /// <summary>
    /// A sex code of 1 selects _manItem, 0 selects _womanItem, and any other value selects
    /// _boosterItem. Each copy keeps the template's y and z, and only x comes from its index, so
    /// three ids give x values of 0, 2.5 and 5. The template is hidden afterwards so that only the
    /// copies show.
    /// </summary>
    private void CreateUnlockedItems(int playerSex)
    {
        if (playerSex == 1)
        {
            _activeItem = _manItem;
        }
        else if (playerSex == 0)
        {
            _activeItem = _womanItem;
        }
        else
        {
            _activeItem = _boosterItem;
        }

        SpaceCounter = 0;
        Vector3 localPostion = _activeItem.transform.localPosition;
        for (int i = 0; i < _unlockedItemsList.Count; i++)
        {
            var obj = Instantiate(_activeItem);
            obj.transform.SetParent(_container, false);
            obj.transform.localPosition = new Vector3(i*_oneElementSize, localPostion.y, localPostion.z);
            obj.GetComponent<UnlockedItem>().SetData(_unlockedItemsList[i]);
            obj.SetActive(true);
        }

        _activeItem.SetActive(false);
    }


    public void ClickNext()
    {
        // Stops at the last item. With an empty list, Count - 1 is -1, so every index blocks the
        // move.
        if (_currentItemIndex >= (_unlockedItemsList.Count - 1))
        {
            return;
        }

        _currentItemIndex++;
        // Container x becomes -2.5 * index. At index 2 it is -5, which brings the copy placed at x
        // = 5 to the container's origin.
        _container.localPosition = new Vector3(-_oneElementSize * _currentItemIndex,_container.localPosition.y, _container.localPosition.z);
    }

    public void ClickPrev()
    {
        // Index 0 is the first item, and there is no slot before it.
        if (_currentItemIndex <= 0)
        {
            return;
        }

        _currentItemIndex--;
        _container.localPosition = new Vector3(-_oneElementSize*_currentItemIndex,_container.localPosition.y, _container.localPosition.z);
    }
}
