/*
 * Main-menu page that lists six game tables in a vertical scroll list and moves between them one
 * table at a time. On Open it subscribes to gestures and builds the table rows once from the
 * Example template. It then either prepares to join the table passed in Param or points the list
 * at the highest table that the player's swag points allow. Gestures and the scroll buttons change
 * currentElementIndex and a scroll target, and Update eases scrollableArea.Value toward that
 * target each frame. During a join, scrolling is frozen, and PageClose asks for confirmation and
 * leaves the table before the page may close.
 */
using System.Collections.Generic;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.Gestures;
using Tarneeb.MainMenu;
using Tarneeb.Notification;
using Tarneeb.Server;
using Tarneeb.Utils;
using TMPro;
using Tarneeb.Localization;

using UnityEngine;

namespace Tarneeb.MainMenu
{
    public class CreateTable : Page, IGestureObserver
    {
        [SerializeField]
        private List<GameObject> tablesUIObjects;
        [SerializeField]
        private GameObject Content;
        [SerializeField]
        private GameObject Example;
        [SerializeField]
        private tk2dUIScrollableArea scrollableArea;
        /// <summary>
        /// Scroll value that Update moves toward. ReactOnGesture sets it from the current row.
        /// </summary>
        [SerializeField]
        private float scrollableAreaValueTarget;
        /// <summary>
        /// 1 scrolls toward a larger value, 0 toward a smaller one, and -1 is idle. Update checks
        /// for these exact values.
        /// </summary>
        [SerializeField]
        private int scrollDirection;
        /// <summary>
        /// Change of scrollableArea.Value per second while easing.
        /// </summary>
        [SerializeField]
        private float speed;
        [SerializeField]
        private int currentElementIndex;

        /// <summary>
        /// Vertical distance between rows in Content units. It is used both to place rows and to
        /// turn a row index into a scroll value.
        /// </summary>
        private const float Space = 20f;

        private JoinToTableData _joinToTableData;
        private CreateTableTable _currentsJoinTable;

        private IList<CreateTableTable> _tables;
        /// <summary>
        /// Row order: entry i is row i, and currentElementIndex indexes this list.
        /// </summary>
        private IList<GameTables> _tableKeys;

        /// <summary>
        /// Unity may later replace serialized fields such as speed and tablesUIObjects with the
        /// values stored on the object.
        /// </summary>
        public CreateTable()
        {
            tablesUIObjects = new List<GameObject>();
            speed = 0.5f;
            _tables = new List<CreateTableTable>();
            _tableKeys = new List<GameTables>
            {
                GameTables.T1,
                GameTables.T2,
                GameTables.T3,
                GameTables.T4,
                GameTables.T5,
                GameTables.T6
            };
        }

        /// <summary>
        /// Builds one row per entry of _tableKeys, in order, from the hidden Example template, and
        /// records each row's CreateTableTable so that CheckTables can find a table by id. The loop
        /// count of 6 matches the six keys, so _tableKeys[i] stays in range.
        /// </summary>
        void CreateTables()
        {
            // Each copy is placed 20 units further along y from the template's y.
            float startY = Example.transform.localPosition.y;
            float startX = Example.transform.localPosition.x;
            float localZ = Example.transform.localPosition.z;

            Example.SetActive(false);
            tablesUIObjects.Clear();

            for (int i = 0; i < 6; i++)
            {
                var obj = Object.Instantiate(Example);
                // Assigning parent keeps the world position, but the next line overwrites
                // localPosition, so the final place is relative to Content.
                obj.transform.parent = Content.transform;
                obj.transform.localPosition = new Vector3(startX, (startY + (i * Space)), localZ);
                 obj.GetComponent<ShowTable>().SetData(_tableKeys[i]);
                _tables.Add(obj.GetComponent<CreateTableTable>());
                tablesUIObjects.Add(obj);

                obj.SetActive(true);
            }
        }

        protected override void Open()
        {
            // PageClose, its leave callback and OnDestroy remove this handler.
            GesturesManager.OnGesture += ReactOnGesture;
            ServerData.Instance.GetFriendOnlineStatus(null);

            if (!scrollableArea)
            {
                scrollableArea = GetComponentInChildren<tk2dUIScrollableArea>();
            }

            // Rows are built only on the first open, and later opens reuse them.
            if (_tables.Count == 0)
            {
                CreateTables();
            }

            // Param carries a table id string, a GameTables value and an int. The GameTables value
            // is also cast to a row index, so its integer value is taken as the position in
            // _tableKeys.
            if (Param.Length > 0)
            {
                _joinToTableData = new JoinToTableData(Param[0].ToString(), (GameTables)Param[1], (int)Param[2]);
                currentElementIndex = (int)Param[1];
                // Jumps straight to the row without easing. With a ContentLength of 200, row 3
                // gives 3 * 20 / 200 = 0.3.
                scrollableArea.Value = GetScrollPercentFromElement(currentElementIndex);
            }
            else
            {
                _joinToTableData = null;
                currentElementIndex = GetTableIndexWithEnoughSwagPoints();
                scrollableArea.Value = GetScrollPercentFromElement(currentElementIndex);
            }

            CheckTables(_joinToTableData);
            // Idle, so Update does not pull the list toward a target left over from an earlier
            // visit.
            scrollDirection = -1;
            SetActiveScrollButtons(currentElementIndex);
        }

        void OnDestroy()
        {
            GesturesManager.OnGesture -= ReactOnGesture;
        }

        /// <summary>
        /// With no join data, every row gets MyTable. Otherwise only the row whose id matches the
        /// join key tries to join and is remembered for PageClose, and the other rows are left
        /// untouched.
        /// </summary>
        void CheckTables(JoinToTableData joinToTableData)
        {
            _currentsJoinTable = null;

            foreach (CreateTableTable table in _tables)
            {
                if (joinToTableData == null)
                {
                    table.MyTable();
                    continue;
                }

                if (table.GetTableId() == joinToTableData.tableKey)
                {
                    table.TryJoinTable(joinToTableData);
                    _currentsJoinTable = table;
                }
            }
        }

        /// <summary>
        /// Returns true, and the page closes at once, when no table is joined. Otherwise it shows a
        /// confirm notice with buttons 0 and 1 and returns false. After LeaveTable calls back, it
        /// unsubscribes, clears the joined table and calls MM.ReopenPage.
        /// </summary>
        public override bool PageClose()
        {
            if (_currentsJoinTable == null)
            {
                gameObject.SetActive(false);
                GesturesManager.OnGesture -= ReactOnGesture;

                return true;
            }

            NotificationData data = new NotificationData();
            data.SetTitleKey(TextKeys.NotW23);
            data.SetDescription(TextKeys.NotW24);
            data.SetButtons(new[] { 0, 1 });
            data.SetNextAction((response) =>
            {
                // Given NotificationWindow's handlers, Button1 reports 0 and keeps the player at
                // the table. Button reports 1 and ButtonClose reports 2, and both of these leave.
                if (response != 0)
                {
                    _currentsJoinTable.LeaveTable(
                        () =>
                        {
                            GesturesManager.OnGesture -= ReactOnGesture;
                            _currentsJoinTable = null;
                            MM.ReopenPage();
                        });
                }
            });

            NotifacationMeneger.Instance.ShowNotification(data);

            return false;
        }

        /// <summary>
        /// Moves the value toward the target at speed per second, then snaps to the target once it
        /// passes it and goes idle. For example, with a value of 0.2, a target of 0.3, a speed of
        /// 0.5 and 0.02 s frames, each frame adds 0.01, and the target is reached after about ten
        /// frames.
        /// </summary>
        void Update()
        {
            // The list does not scroll while a join is in progress.
            if (_joinToTableData != null)
            {
                return;
            }

            //ScrollDown
            if (scrollDirection == 1 && scrollableArea.Value < scrollableAreaValueTarget)
            {
                scrollableArea.Value += speed * Time.deltaTime;

                if (scrollableArea.Value >= scrollableAreaValueTarget)
                {
                    scrollableArea.Value = scrollableAreaValueTarget;
                    scrollDirection = -1;
                }
            }

            //ScrollUp
            if (scrollDirection == 0 && scrollableArea.Value > scrollableAreaValueTarget)
            {
                scrollableArea.Value -= speed * Time.deltaTime;

                if (scrollableArea.Value <= scrollableAreaValueTarget)
                {
                    scrollableArea.Value = scrollableAreaValueTarget;
                    scrollDirection = -1;
                }
            }
        }

        /// <summary>
        /// Scroll value = index * Space / ContentLength, and index 0 or a negative index gives 0.
        /// Row 5 with a ContentLength of 100 gives 1.0.
        /// </summary>
        float GetScrollPercentFromElement(int elementIndex)
        {
            float scrollY = 0;

            if (elementIndex > 0)
            {
                scrollY = (elementIndex * Space) / scrollableArea.ContentLength;
            }
            else
            {
                scrollY = 0;
            }

            return scrollY;
        }

        /// <summary>
        /// Starts at row 0 and keeps the last later row whose swag requirement the player meets.
        /// Row 0 is never tested, so it is the fallback. With requirements of 100, 500 and 1000 for
        /// rows 1 to 3 and 600 points, the result is 2.
        /// </summary>
        int GetTableIndexWithEnoughSwagPoints()
        {
            var index = 0;
            for (var i = 1; i < _tableKeys.Count; i++)
            {
                if (PlayerData.Instance.GetSwagPoints() >= GameData.Instance.GetTableSwagNeed(_tableKeys[i]))
                {
                    index = i;
                }
            }

            return index;
        }

        /// <summary>
        /// Ignored during a join. DOWN moves one row on with direction 1, and UP moves one row back
        /// with direction 0. The index is clamped to 0..5, so at either end the target stays on the
        /// current row. Other directions return without touching the buttons.
        /// </summary>
        public void ReactOnGesture(GestureDirection direction)
        {
            if (_joinToTableData != null)
            {
                return;
            }

            switch (direction)
            {
                case GestureDirection.DOWN:
                    scrollDirection = 1;
                    currentElementIndex++;
                    currentElementIndex = Mathf.Clamp(currentElementIndex, 0, _tableKeys.Count - 1);
                    scrollableAreaValueTarget = GetScrollPercentFromElement(currentElementIndex);
                    break;
                case GestureDirection.UP:
                    scrollDirection = 0;
                    currentElementIndex--;
                    currentElementIndex = Mathf.Clamp(currentElementIndex, 0, _tableKeys.Count - 1);
                    scrollableAreaValueTarget = GetScrollPercentFromElement(currentElementIndex);
                    break;
                default:
                    return;
            }
            SetActiveScrollButtons(currentElementIndex);
        }

        /// <summary>
        /// Button hooks that reuse the gesture path, so buttons and swipes behave the same way.
        /// </summary>
        public void ScrollDown()
        {
            ReactOnGesture(GestureDirection.DOWN);
        }

        public void ScrollUp()
        {
            ReactOnGesture(GestureDirection.UP);
        }

        /// <summary>
        /// Looks up the children named Up and Down on every call. At row 0 only Up shows, at the
        /// last row only Down shows, and rows in between show both.
        /// </summary>
        void SetActiveScrollButtons(int scrollindex)
        {
            GameObject _up = ChildObjectHelper.GetChildObjectByName(gameObject, "Up");
            GameObject _down = ChildObjectHelper.GetChildObjectByName(gameObject, "Down");
            if (scrollindex == 0)
            {
                _down.SetActive(false);
                _up.SetActive(true);
            }
            else if (scrollindex > 0 && scrollindex < _tableKeys.Count - 1)
            {
                _down.SetActive(true);
                _up.SetActive(true);
            }
            else if (scrollindex == (_tableKeys.Count - 1))
            {
                _down.SetActive(true);
                _up.SetActive(false);
            }
        }
    }
}
