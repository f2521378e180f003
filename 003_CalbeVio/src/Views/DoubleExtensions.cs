namespace CalbeVio.Views
{
    public static class DoubleExtensions
    {
        /// <summary>
        /// The value kept within [min, max]; when min is above max, max wins (no exception, unlike Math.Clamp).
        /// </summary>
        public static double Clamp(this double self, double min, double max)
        {
            return System.Math.Min(max, System.Math.Max(self, min));
        }
    }
}
