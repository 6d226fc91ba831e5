/*
 * Availability rule that passes only while the app is not activated; it caches that state at
 * construction and refreshes it on InvalidateAvailability.
 */
using CleanMyPC.Common;
using Alvario.Infrastructure.Interfaces;

namespace CleanMyPC.Promo.Models.AvailabilityRules
{
    public class TrialUsersOnlyRule : IAvailabilityRule
    {
        public TrialUsersOnlyRule()
        {
            this.IsAvailable = !ActivationApp.IsActivated;
        }
        public bool IsAvailable { get; private set; }

        public void InvalidateAvailability()
        {
            this.IsAvailable = !ActivationApp.IsActivated;
        }
    }
}
