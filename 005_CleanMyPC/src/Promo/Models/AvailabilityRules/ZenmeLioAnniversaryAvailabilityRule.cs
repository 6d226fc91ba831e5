/*
 * Availability rule for the anniversary campaign. Building the rule marks the campaign as shown in
 * user settings whenever it is available.
 */
using static Alvario.Common.ApplicationConstants;
using Alvario.Infrastructure.Interfaces;
using CleanMyPC.Common;

namespace CleanMyPC.Promo.Models.AvailabilityRules
{
    public class ZenmeLioAnniversaryAvailabilityRule : IAvailabilityRule
    {
        public ZenmeLioAnniversaryAvailabilityRule()
        {
            this.InvalidateAvailability();
            if (this.IsAvailable)
            {
                UserSettings.Current.IsZenmeLioAnniversaryCampaignWasShown = true;
            }

        }

        public bool IsAvailable { get; private set; }

        public void InvalidateAvailability()
        {
            // Because && binds tighter than ||, this passes on the campaign begin date, or inside
            // the campaign when it has not yet been shown. It only ever sets true, never false.
            if (DateConstants.IsNowAtDate(DateConstants.ZenmeLioAnniversaryCampaignBegin)
                || DateConstants.IsInZenmeLioAnniversaryCampaign()
                && !(UserSettings.Current.IsZenmeLioAnniversaryCampaignWasShown)
                )
            {
                this.IsAvailable = true;
            }
        }
    }
}
