/*
 * Composite rule: a list of rules that is available only when every member is, and that forwards
 * invalidation to each member in list order.
 */
using Alvario.Infrastructure.Interfaces;
using System.Collections.Generic;

namespace CleanMyPC.Promo.Models.AvailabilityRules
{
    public class AvailabilityRuleSet : List<IAvailabilityRule>, IAvailabilityRule
    {
        public AvailabilityRuleSet() : base()
        {
            // nothing to do
        }

        public bool IsAvailable
        {
            get
            {
                // TrueForAll returns true for an empty list, so an empty set counts as available.
                return base.TrueForAll(item => item.IsAvailable);
            }
        }

        public void InvalidateAvailability()
        {
            this.ForEach(item => item.InvalidateAvailability());
        }
    }
}
