/*
 * Preset rule set that is available only when the app is not activated, the six-day full-scan
 * condition holds, and the resolved activation content is Trial.
 */
using Alvario.Infrastructure.Interfaces;
using CleanMyPC.Common;
using Alvario.Common.ActivationContent;
using Alvario.Common.DevMate;
using Alvario.Data;
using Alvario.Common;

namespace CleanMyPC.Promo.Models.AvailabilityRules
{
    public class RegularDiscountAvailabilityRuleSet : AvailabilityRuleSet
    {
        public RegularDiscountAvailabilityRuleSet() : base()
        {
            this.Add(new TrialUsersOnlyRule());
            this.Add(new AfterFullScanAvailabilityRule());
            this.Add(new ActivationTypeTestsAreOffAvailabilityRule());
        }
    }
}
