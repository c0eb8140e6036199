using System;
using System.Collections.Generic;
using Tarneeb.Enums;

namespace Tarneeb.Data
{
    /// <summary>
    /// An achievement chain of three steps that share one count of the player's, such as games
    /// played. step is the number of steps already claimed, so above 2 the chain is done; progress
    /// is the player's current count.
    /// </summary>
    public class GrandAchievementsData
    {
        public int progress;
        public int step;

        private readonly GrandAchievementsKey key;
        private readonly IList<AchievementsData> steps = new List<AchievementsData>();

        public GrandAchievementsData(GrandAchievementsKey key)
        {
            this.key = key;
        }

        /// <summary>
        /// Steps are kept in the order they are added.
        /// </summary>
        public void AddOneStep(AchievementsData achievement)
        {
            steps.Add(achievement);
        }

        /// <summary>
        /// Refreshes step and progress first, so a claim or a game played since shows at once.
        /// Gives the first unclaimed step, or the last step once all are claimed.
        /// </summary>
        public AchievementsData GetCurrentAchievement()
        {
            UpdateProgress();
            return steps[Math.Min(step, steps.Count - 1)];
        }

        /// <summary>
        /// step counts the claimed steps from the first; progress reads the player's count for
        /// this chain.
        /// </summary>
        public void UpdateProgress()
        {
            step = 0;
            while (step < steps.Count && PlayerData.Instance.CheckAchievedAchievement(steps[step].key))
                step++;
            progress = GetPlayerCount();
        }

        private int GetPlayerCount()
        {
            switch (key)
            {
                case GrandAchievementsKey.EC:
                    return PlayerData.Instance.GetGames();
                case GrandAchievementsKey.HS:
                    return PlayerData.Instance.GetSwagPoints();
                case GrandAchievementsKey.LW:
                    return PlayerData.Instance.GetTrophies();
                case GrandAchievementsKey.MSC:
                    return PlayerCustomizationData.Instance.GetItemsWereBought();
                case GrandAchievementsKey.PH:
                    return PlayerData.Instance.GetPlayTime();
                case GrandAchievementsKey.PU:
                    return PlayersPowerUpData.Instance.GetPowerUpWereUsed();
                case GrandAchievementsKey.WW:
                    return PlayerData.Instance.GetWin();
                default:
                    return 0;
            }
        }
    }
}
