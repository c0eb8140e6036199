/*
 * Shows a badge counting achievements whose progress has reached the current target. On enable it
 * loads the achievement table, subscribes to the server's AchievementsCount event and starts a
 * recount, and each event starts another. A recount waits a second, counts matching entries, then
 * hides the badge at zero or shows it with the number.
 */
using System.Collections;
using System.Collections.Generic;
using Tarneeb.Data;
using Tarneeb.Enums;
using Tarneeb.Server;
using UnityEngine;

namespace Tarneeb.MainMenu
{
    public class AchievementsRecievedNotifier : MonoBehaviour
    {
        [SerializeField]
        private tk2dSprite AchievementsNotifier;

        [SerializeField]
        private TMPro.TextMeshPro AchievementsNotifierCounter;

        private AchievementsData _currentAch;
        private IDictionary<GrandAchievementsKey, GrandAchievementsData> _allAchievements;


        private int _count;


        private void OnEnable()
        {
            _allAchievements = GameData.Instance.GetAchievements();
            ServerData.Instance.AchievementsCount += Check_count;
            StartCoroutine(CheckAchievements());
        }

        private void OnDisable()
        {
            ServerData.Instance.AchievementsCount -= Check_count;
        }

        public void Check_count()
        {
            StartCoroutine(CheckAchievements());
        }
        private void Showe_count()
        {
            if (_count <= 0)
            {
                // At zero only the sprite is hidden; its text keeps the last number.
                AchievementsNotifier.gameObject.SetActive(false);
                return;
            }

            ShowCounter();
            UpdateCounter();
        }

        IEnumerator CheckAchievements()
        {
            yield return new WaitForSeconds(1f);
            int count = 0;
            foreach (GrandAchievementsData ach in _allAchievements.Values)
            {
                _currentAch = ach.GetCurrentAchievement();
                // An entry counts when its current target is met and its step is 2 or less; e.g.
                // target 10, progress 12, step 1 counts.
                if (_currentAch.target <= ach.progress && ach.step <= 2)
                {
                    count++;
                }
            }
            _count = count;
            Showe_count();
        }

        public void ShowCounter()
        {
            if (AchievementsNotifier != null)
            {
                AchievementsNotifier.gameObject.SetActive(true);
            }
        }

        public void UpdateCounter()
        {
            if (AchievementsNotifierCounter != null)
            {
                AchievementsNotifierCounter.text = _count.ToString();
            }
        }
    }
}
