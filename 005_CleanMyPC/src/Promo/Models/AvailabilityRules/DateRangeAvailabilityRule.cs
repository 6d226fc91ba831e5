/*
 * Availability rule that passes when the current local time falls within the given start and end
 * dates, evaluated on every read; how the bounds are treated is left to
 * DateConstants.IsInDateRange.
 */
using Alvario.Infrastructure.Interfaces;
using static Alvario.Common.ApplicationConstants;
using System;

namespace CleanMyPC.Promo.Models.AvailabilityRules
{
    public class DateRangeAvailabilityRule : IAvailabilityRule
    {
        private readonly DateTime dateStart;
        private readonly DateTime dateEnd;

        public DateRangeAvailabilityRule(DateTime dateStart, DateTime dateEnd)
        {
            this.dateStart = dateStart;
            this.dateEnd = dateEnd;
        }

        public bool IsAvailable => DateConstants.IsInDateRange(DateTime.Now, dateStart, dateEnd);

        public void InvalidateAvailability()
        {
            // nothig to do
        }
    }
}
