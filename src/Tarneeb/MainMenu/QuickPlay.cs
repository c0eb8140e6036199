/*
 * Shows one game table at a time in a vertical scrolling list and moves between tables on swipes
 * or button calls. Start builds one copy of the Example object per table, spaced Space units
 * apart, and keys each copy by its GameTables value. Open picks the highest table the player's
 * swag points unlock and jumps straight to it. ReactOnGesture changes currentElementIndex by one
 * and sets a scroll target, which Update eases toward. scrollDirection is the shared state: 1
 * scrolls forward, 0 scrolls back and -1 means idle.
 */
using System.Collections.Generic;
using UnityEngine;
using Tarneeb.Data;
using Tarneeb.Gestures;
using Tarneeb.Notification;
using Tarneeb.Enums;
using Tarneeb.Localization;
using Tarneeb.Tutorial;
using Tarneeb.Utils;

namespace Tarneeb.MainMenu
{
    public class QuickPlay : Page, IGestureObserver
    {

        [SerializeField]
        GameObject Content;

        [SerializeField]
        GameObject Example;

        [SerializeField]
        tk2dUIScrollableArea scrollableArea;

        /// <summary>
        /// The scroll value that Update moves toward; it is 0 at the first table.
        /// </summary>
        [SerializeField]
        float scrollableAreaValueTarget = 0f;

        /// <summary>
        /// 1 raises the value, 0 lowers it, and -1 stops Update from moving it.
        /// </summary>
        [SerializeField]
        int scrollDirection = 0;
        /// <summary>
        /// Scroll units per second.
        /// </summary>
        [SerializeField]
        float speed = 0.5f;

        [SerializeField]
        int currentElementIndex = 0;

        /// <summary>
        /// Vertical gap between table copies, also used to turn an index into a scroll fraction.
        /// </summary>
        private const float Space = 20;

        private IDictionary<GameTables, QuickPlayTable> tablesUIObjects = new Dictionary<GameTables, QuickPlayTable>();

        private IList<GameTables> AllTables = new List<GameTables> { GameTables.T1, GameTables.T2, GameTables.T3, GameTables.T4, GameTables.T5, GameTables.T6, };

        /// <summary>
        /// When PageOpen first activates the page, Open runs before Start, because activation and
        /// Open happen in the same call. CreateTables then shows the index that Open already chose.
        /// </summary>
        void Start()
        {
            CreateTables();
        }

        /// <summary>
        /// Jumps straight to the table chosen by swag points without animating, because a
        /// scrollDirection of -1 keeps Update idle.
        /// </summary>
        protected override void Open()
        {
            if (!scrollableArea)
            {
                scrollableArea = GetComponentInChildren<tk2dUIScrollableArea>();
            }

            GesturesManager.OnGesture += ReactOnGesture;

            scrollDirection = -1;
            currentElementIndex = GetTableIndexWithEnoughSwagPoints();
            scrollableArea.Value = GetScrollPercentFromElement(currentElementIndex);
            SetActiveScrollButtons(currentElementIndex);

            // The dictionary is empty until Start has built the tables, so the first opening skips
            // this step.
            if (tablesUIObjects.Count > 0)
            {
                EnableTableUIObject(currentElementIndex);
            }
        }

        protected override void Close()
        {
            GesturesManager.OnGesture -= ReactOnGesture;
        }

        /// <summary>
        /// Unsubscribes again in case the page is destroyed while open, because the gesture event
        /// is static.
        /// </summary>
        void OnDestroy()
        {
            GesturesManager.OnGesture -= ReactOnGesture;
        }

        /// <summary>
        /// Each copy sits i × Space above the template's y, so with Space 20 the sixth table is 100
        /// units above it.
        /// </summary>
        private void CreateTables()
        {
            float y = Example.transform.localPosition.y;
            float x = Example.transform.localPosition.x;
            float z = Example.transform.localPosition.z;

            tablesUIObjects.Clear();

            for (int i = 0; i < AllTables.Count; ++i)
            {
                GameObject obj = Instantiate(Example);
                obj.transform.parent = Content.transform;
                obj.transform.localPosition = new Vector3(x, y + i * Space, z);

                obj.GetComponent<ShowTable>().SetData(AllTables[i]);
                obj.name += AllTables[i].ToString();
                // Add throws on a repeated key, so each table may appear only once in AllTables.
                tablesUIObjects.Add(AllTables[i], obj.GetComponent<QuickPlayTable>());
            }

            EnableTableUIObject(currentElementIndex);
        }

        /// <summary>
        /// Movement pauses while TutorialOne.ChekCustomize returns true. When the value overshoots
        /// the target it is snapped back and scrollDirection is set to -1, so the motion stops.
        /// </summary>
        void Update()
        {
            if (TutorialOne.instance != null && TutorialOne.instance.ChekCustomize())
            {
                return;
            }

            if (scrollDirection == 1)
            {
                if (scrollableArea.Value < scrollableAreaValueTarget)
                {
                    scrollableArea.Value += speed * Time.deltaTime;
                    if (scrollableArea.Value >= scrollableAreaValueTarget)
                    {
                        scrollableArea.Value = scrollableAreaValueTarget;
                        scrollDirection = -1;
                    }
                }
            }
            if (scrollDirection == 0)
            {
                if (scrollableArea.Value > scrollableAreaValueTarget)
                {
                    scrollableArea.Value -= speed * Time.deltaTime;
                    if (scrollableArea.Value <= scrollableAreaValueTarget)
                    {
                        scrollableArea.Value = scrollableAreaValueTarget;
                        scrollDirection = -1;
                    }
                }
            }
        }

        /// <summary>
        /// Gives the index as a fraction of the content length: index 3 with ContentLength 100
        /// gives 3 × 20 / 100 = 0.6. Index 0 and negative indices give 0.
        /// </summary>
        private float GetScrollPercentFromElement(int elementIndex)
        {
            float progress = 0f;
            if (elementIndex > 0)
            {
                progress = elementIndex * Space / scrollableArea.ContentLength;
            }
            else
            {
                progress = 0f;
            }

            return progress;
        }

        /// <summary>
        /// Starts at 1 and keeps the last table whose requirement is met, so the result is the
        /// highest unlocked table even if a lower one is not unlocked. When none is met the result
        /// stays 0.
        /// </summary>
        private int GetTableIndexWithEnoughSwagPoints()
        {
            int result = 0;

            for (int i = 1; i < AllTables.Count; i++)
            {
                if (PlayerData.Instance.GetSwagPoints() >= GameData.Instance.GetTableSwagNeed(AllTables[i]))
                {
                    result = i;
                }
            }
            return result;
        }

        /// <summary>
        /// DOWN moves to the next table and UP to the previous one, clamped to 0..5. Other
        /// directions return before the buttons and the visible table are updated.
        /// </summary>
        public void ReactOnGesture(GestureDirection direction)
        {
            switch (direction)
            {
                case GestureDirection.DOWN:
                    {
                        scrollDirection = 1;
                        currentElementIndex += 1;
                        currentElementIndex = Mathf.Clamp(currentElementIndex, 0, AllTables.Count - 1);
                        scrollableAreaValueTarget = GetScrollPercentFromElement(currentElementIndex);
                        break;
                    }
                case GestureDirection.UP:
                    {
                        scrollDirection = 0;
                        currentElementIndex -= 1;
                        currentElementIndex = Mathf.Clamp(currentElementIndex, 0, AllTables.Count - 1);
                        scrollableAreaValueTarget = GetScrollPercentFromElement(currentElementIndex);
                        break;
                    }
                default:
                    return;
            }
            SetActiveScrollButtons(currentElementIndex);
            EnableTableUIObject(currentElementIndex);
        }



        public void ScrollDown()
        {
            ReactOnGesture(GestureDirection.DOWN);
        }

        public void ScrollUp()
        {
            ReactOnGesture(GestureDirection.UP);
        }

        /// <summary>
        /// Looks up the children named Up and Down on every call. The first table shows only Up,
        /// the last only Down, and the rest both. An index outside 0..5 leaves the buttons as they
        /// are.
        /// </summary>
        private void SetActiveScrollButtons(int scrollindex)
        {
            GameObject buttonup = ChildObjectHelper.GetChildObjectByName(gameObject, "Up");
            GameObject buttondown = ChildObjectHelper.GetChildObjectByName(gameObject, "Down");

            if (scrollindex == 0)
            {
                buttondown.SetActive(false);
                buttonup.SetActive(true);
            }
            else if (scrollindex > 0 && scrollindex < AllTables.Count - 1)
            {
                buttondown.SetActive(true);
                buttonup.SetActive(true);
            }
            else if (scrollindex == AllTables.Count - 1)
            {
                buttondown.SetActive(true);
                buttonup.SetActive(false);
            }
        }

        /// <summary>
        /// Hides every table, then shows one by casting the index to GameTables, which relies on
        /// each table's enum value equaling its position in AllTables.
        /// </summary>
        private void EnableTableUIObject(int index)
        {
            foreach (var table in tablesUIObjects.Values)
            {
                table.gameObject.SetActive(false);
            }

            tablesUIObjects[(GameTables)index].gameObject.SetActive(true);
        }

        /// <summary>
        /// The dictionary indexer throws KeyNotFoundException for a table that is not built yet, as
        /// before Start.
        /// </summary>
        public QuickPlayTable GetTable(GameTables gTables)
        {
            return tablesUIObjects[gTables];
        }

    }
}
