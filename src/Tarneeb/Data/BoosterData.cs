using Tarneeb.Enums;

namespace Tarneeb.Data
{
    /// <summary>
    /// Catalogue entry of a booster: open level, two prices, the XP and currency bonus in percent
    /// and how many hours it lasts.
    /// </summary>
    public class BoosterData
    {
        public BoosterData(Boosters id, int lvlOpen, int softPrise, int hardPrise, int xpBoost, int currencyBoost, int hours)
        {
            LvlOpen = lvlOpen;
            SoftPrise = softPrise;
            HardPrise = hardPrise;
            EXBoost = xpBoost;
            CurrencyBoost = currencyBoost;
            Hours = hours;
        }

        public int LvlOpen { get; private set; }
        public int SoftPrise { get; private set; }
        public int HardPrise { get; private set; }
        public int EXBoost { get; private set; }
        public int CurrencyBoost { get; private set; }
        public int Hours { get; private set; }
    }
}
