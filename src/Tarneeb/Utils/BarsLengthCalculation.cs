namespace Tarneeb.Utils
{
    public static class BarsLengthCalculation
    {
        /// <summary>
        /// The bar's share of its full length: value out of target. For example, 320 of 500 on a
        /// 331 long bar gives 211.84. Callers clamp the result.
        /// </summary>
        public static float GetBarsLength(float maxLength, int value, int target)
        {
            return maxLength * value / target;
        }
    }
}
