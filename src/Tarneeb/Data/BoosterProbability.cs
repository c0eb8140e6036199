using System;
using Tarneeb.Enums;

namespace Tarneeb.Data
{
    /// <summary>
    /// One entry of the rewarded booster roll: the booster and its chance in percent, set in the
    /// inspector.
    /// </summary>
    [Serializable]
    public class BoosterProbability
    {
        public Boosters booster;
        public float probability;
    }
}
