/*
 * Availability rule that passes only when the activation content resolved from the current user
 * settings equals Trial.
 */
using Alvario.Infrastructure.Interfaces;
using CleanMyPC.Common;
using Alvario.Common.ActivationContent;
using Alvario.Common.DevMate;
using Alvario.Data;
using Alvario.Common;

namespace CleanMyPC.Promo.Models.AvailabilityRules
{
    public class ActivationTypeTestsAreOffAvailabilityRule : IAvailabilityRule
    {
        public ActivationTypeTestsAreOffAvailabilityRule()
        {
            // The result is cached here and on each InvalidateAvailability call, so settings
            // changes show up only after invalidation.
            this.InvalidateAvailability();
        }

        public bool IsAvailable { get; private set; }

        public void InvalidateAvailability()
        {
            var activationUserType = ActivationContentResolver.ResolveActivationContent(UserSettings.Current);
            this.IsAvailable = activationUserType == UniversalActivationContent.Trial;
        }
    }
}
