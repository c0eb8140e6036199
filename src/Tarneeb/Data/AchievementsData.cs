using Tarneeb.Enums;

namespace Tarneeb.Data
{
    /// <summary>
    /// One step of an achievement chain: its texts, the target the player's count must reach and
    /// the gem reward for claiming it.
    /// </summary>
    public class AchievementsData
    {
        public readonly AchievementsKey key;
        public readonly TextKeys title;
        public readonly TextKeys description;
        public readonly int target;
        public readonly int reward;

        public AchievementsData(AchievementsKey key, TextKeys title, TextKeys description, int target, int reward)
        {
            this.key = key;
            this.title = title;
            this.description = description;
            this.target = target;
            this.reward = reward;
        }
    }
}
