namespace Alvario.Common.SpecialOffer.Service
{
    using Alvario.Infrastructure.Interfaces;
    using Alvario.Infrastructure.SpecialOffer;

    /// <summary>
    /// Decides whether the special discount is offered: to users without a licence, in the
    /// regions the settings name, once the set days have passed since the install or since the
    /// offer's settings arrived.
    /// </summary>
    public class SpecialOfferForJackService : ISpecialOfferForJackService
    {
        private readonly ISettingsService settingsService;

        public SpecialOfferForJackService(ISettingsService settingsService)
        {
            this.settingsService = settingsService;
        }

        public bool IsShowSpecialOfferForJack(bool activation)
        {
            if (activation)
            {
                return false;
            }

            IUserSettings settings = settingsService.GetUserSettings();
            return OfferSchedule.IsInRegion(settings.SpecialOfferForJackRegions)
                && OfferSchedule.IsDue(settings.CMPCInstallDate, settings.StartJackDiscountDaysOffsetInstall,
                    settings.JackUpdateReceivedDate, settings.StartJackDiscountDaysOffsetUpdate);
        }
    }
}
