/*
 * Availability rule that is evaluated again on every read of IsAvailable. It passes once the
 * install date is known, at least six whole days have passed, and the System scan statistics
 * record at least one action. InvalidateAvailability does nothing.
 */
using Alvario.Infrastructure.Interfaces;
using CleanMyPC.Common;
using Alvario.Common.ActivationContent;
using System;
using Alvario.Common.DevMate;
using Alvario.Data;
using Alvario.Common;

namespace CleanMyPC.Promo.Models.AvailabilityRules
{
    public class AfterFullScanAvailabilityRule : IAvailabilityRule
    {
        public AfterFullScanAvailabilityRule()
        {

        }

        public bool IsAvailable
        {
            get
            {
                return this.GetAvailabilityState();
            }
        }

        public void InvalidateAvailability()
        {
            // nothig to do 
        }
        
        private bool GetAvailabilityState()
        {
            // Any exception while reading the settings or statistics falls through to false.
            try
            {
                var installDateObject = UserSettings.CMPInstallDate;

                if (installDateObject == null)
                {

                    return false;
                }

                // The cast truncates, so 6.9 days gives 6 and passes, while 5.99 days gives 5 and
                // fails.
                var daysSinceInstall = (int)(DateTime.Now - installDateObject.Value).TotalDays;
                var actionsCount = UserSettings.Current.ScanStatistics[(int)MemoryCleanupType.System].ActionsCount;
                if (daysSinceInstall >= 6 && actionsCount >= 1)
                {
                    return true;
                }
            }
            catch
            {

            }

            return false;
        }
    }
}
