namespace Alvario.Common.SpecialOffer.Service
{
    using System;
    using System.Globalization;
    using System.Linq;

    /// <summary>
    /// The conditions the special offers share: where the user is, and how long ago the program was
    /// installed or the offer's settings were updated.
    /// </summary>
    internal static class OfferSchedule
    {
        /// <summary>
        /// A missing or empty list matches nothing.
        /// </summary>
        public static bool Contains(string[] list, string value)
        {
            return list != null && value != null && list.Any(item => string.Equals(item, value, StringComparison.OrdinalIgnoreCase));
        }

        public static bool IsInRegion(string[] regions)
        {
            return Contains(regions, RegionInfo.CurrentRegion.TwoLetterISORegionName);
        }

        /// <summary>
        /// Due once the given days have passed since the install, or since the update of the
        /// offer's settings.
        /// </summary>
        public static bool IsDue(DateTime? installDate, int daysAfterInstall, DateTime? updateDate, int daysAfterUpdate)
        {
            DateTime now = DateTime.Now;
            return (installDate.HasValue && installDate.Value.AddDays(daysAfterInstall) <= now)
                || (updateDate.HasValue && updateDate.Value.AddDays(daysAfterUpdate) <= now);
        }
    }
}
