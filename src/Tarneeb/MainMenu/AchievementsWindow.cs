/*
 * Builds the achievements list once and shows it again on later openings. Start hides the template
 * item and clones it once per achievement from GameData into the content object, placing each
 * clone a fixed step lower, then sizes the scroll area. OnEnable re-checks and shows items that
 * already exist. On the first enable the list is still empty, so nothing is shown until Start
 * fills it.
 */
using System.Collections.Generic;
using UnityEngine;
using Tarneeb.Data;
using Tarneeb.Enums;

namespace Tarneeb.MainMenu
{
    public class AchievementsWindow : Window
    {
        [SerializeField] private GameObject example;
        [SerializeField] private GameObject content;
        [SerializeField] private tk2dUIScrollableArea scrolArea;
        [Space]

        [SerializeField] private const float space = -4.5f;
        private const float scrolAreaOneContentLenght = 5.0f;
        private IDictionary<GrandAchievementsKey, GrandAchievementsData> allAchievements;
        private IList<AchievementsItem> allAchievementsItems = new List<AchievementsItem>();

        private void OnEnable()
        {
            if (allAchievementsItems.Count > 0)
            {
                foreach (AchievementsItem item in allAchievementsItems)
                {
                    item.CheckData();
                    item.gameObject.SetActive(true);
                }
            }
        }

        private void Start()
        {
            example.SetActive(false);
            allAchievements = GameData.Instance.GetAchievements();
            float y = example.transform.localPosition.y;
            float x = example.transform.localPosition.x;
            float z = example.transform.localPosition.z;
            // Content length grows by 5 units for each achievement beyond three. For example, 7
            // achievements give 20, while three or fewer give zero or a negative length.
            scrolArea.ContentLength = scrolAreaOneContentLenght * (allAchievements.Count - 3);
            if (allAchievementsItems.Count == 0)
            {
                int i = 0;
                foreach (GrandAchievementsData achiev in allAchievements.Values)
                {
                    GameObject newItem = Instantiate(example);
                    newItem.transform.parent = content.transform;
                    // Each clone sits 4.5 units below the one before it, because i counts up from
                    // 0 at the template's own position.
                    newItem.transform.localPosition = new Vector3(x, y + i * space, z);
                    newItem.GetComponent<AchievementsItem>().SetData(achiev);
                    allAchievementsItems.Add(newItem.GetComponent<AchievementsItem>());
                    newItem.SetActive(false);
                    i++;
                }
            }
            if (allAchievementsItems.Count > 0)
            {
                foreach (AchievementsItem item in allAchievementsItems)
                    item.gameObject.SetActive(true);
            }
        }
    }
}
