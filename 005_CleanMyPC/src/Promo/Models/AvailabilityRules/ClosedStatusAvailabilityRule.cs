/*
 * Availability rule keyed by an id that passes while the injected settings do not report that id
 * as closed. The check runs on every read, so InvalidateAvailability has nothing to refresh.
 */
using Alvario.Infrastructure.Interfaces;
using CleanMyPC.Common;
using Alvario.Common.ActivationContent;
using Alvario.Common.DevMate;
using Alvario.Data;
using Alvario.Common;

namespace CleanMyPC.Promo.Models.AvailabilityRules
{
    public class ClosedStatusAvailabilityRule : IAvailabilityRule
    {
        private readonly string id;
        private readonly IUserSettings userSettings;

        public ClosedStatusAvailabilityRule(string id, IUserSettings userSettings)
        {
            this.id = id;
            this.userSettings = userSettings;
        }

        public bool IsAvailable
        {
            get
            {
                return !this.userSettings.GetClosedStatus(id);
            }
        }

        public void InvalidateAvailability()
        {
            // nothig to do 
        }
    }
}
