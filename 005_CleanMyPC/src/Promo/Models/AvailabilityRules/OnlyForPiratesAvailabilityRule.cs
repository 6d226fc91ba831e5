/*
 * Same pattern with the Jack special-offer service: the service is resolved from the container at
 * construction, then asked on every read whether to show the offer for the current activation
 * state.
 */
using CleanMyPC.Common;
using Alvario.Infrastructure.SpecialOffer;
using Unity;

namespace CleanMyPC.Promo.Models.AvailabilityRules
{
    public class OnlyForPiratesAvailabilityRule : IAvailabilityRule
    {
        private readonly ISpecialOfferForJackService specialOfferForJackService;

        public OnlyForPiratesAvailabilityRule(IUnityContainer container)
        {
            specialOfferForJackService = container.Resolve<ISpecialOfferForJackService>();
        }

        public bool IsAvailable => specialOfferForJackService.IsShowSpecialOfferForJack(ActivationApp.IsActivated);

        public void InvalidateAvailability()
        {
            // nothig to do
        }
    }
}
