/*
 * Availability rule that defers to the Lorritra special-offer service, passing the current
 * activation state on every read. The service is resolved from the Unity container once, in the
 * constructor, so it must be registered before the rule is built.
 */
using CleanMyPC.Common;
using Alvario.Infrastructure.SpecialOffer;
using Unity;

namespace CleanMyPC.Promo.Models.AvailabilityRules
{
    public class LorritraAvailabilityRule : IAvailabilityRule
    {
        private readonly ISpecialOfferForLorritraService specialOfferForLorritraService;

        public LorritraAvailabilityRule(IUnityContainer container)
        {
            specialOfferForLorritraService = container.Resolve<ISpecialOfferForLorritraService>();
        }

        public bool IsAvailable => specialOfferForLorritraService.IsShowSpecialOfferForLorritra(ActivationApp.IsActivated);

        public void InvalidateAvailability()
        {
            // nothig to do
        }
    }
}
