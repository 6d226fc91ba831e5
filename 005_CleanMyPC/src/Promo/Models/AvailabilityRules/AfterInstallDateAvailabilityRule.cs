/*
 * Availability rule that passes once at least InstallDateDays whole days have passed since the
 * recorded install date, evaluated on every read. An unknown install date or any exception gives
 * false, and InvalidateAvailability does nothing.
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
    public class AfterInstallDateAvailabilityRule : IAvailabilityRule
    {
        public AfterInstallDateAvailabilityRule(int installDateDays)
        {
            this.InstallDateDays = installDateDays;
        }

        public int InstallDateDays { get; set; }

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
            try
            {
                var installDateObject = UserSettings.CMPInstallDate;

                if (installDateObject == null)
                {

                    return false;
                }

                // Whole days are truncated, so with InstallDateDays set to 3, an install 2.9 days
                // ago fails and one 3.1 days ago passes; a zero or negative threshold passes for
                // any past install date.
                if ((int)(DateTime.Now - installDateObject.Value).TotalDays >= this.InstallDateDays)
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
