namespace Alvario.Common.SpecialOffer.Service
{
    using Alvario.Infrastructure.Enums.Settings;
    using Alvario.Infrastructure.Interfaces;
    using Alvario.Infrastructure.Lorritra;
    using Alvario.Infrastructure.SpecialOffer;

    /// <summary>
    /// Decides whether the resubscription offer is shown: to licensed users, while its survey is
    /// on, in the regions and interface languages the settings name, once the set days have passed
    /// since the install or since the offer's settings arrived.
    /// </summary>
    public class SpecialOfferForLorritraService : ISpecialOfferForLorritraService
    {
        private readonly ISettingsService settingsService;

        public SpecialOfferForLorritraService(ISettingsService settingsService)
        {
            this.settingsService = settingsService;
        }

        public bool IsShowSpecialOfferForLorritra(bool activation)
        {
            IUserSettings settings = settingsService.GetUserSettings();
            LorritraSettings offer = settings.LorritraSettings;
            return activation
                && offer != null
                && offer.LorritraSurveyState == LorritraSurveyState.On
                && OfferSchedule.IsInRegion(offer.SpecialOfferForLorritraRegions)
                && OfferSchedule.Contains(offer.SpecialOfferForLorritraUiLanguage, settings.InterfaceLanguage)
                && OfferSchedule.IsDue(settings.CMPCInstallDate, offer.StartLorritraSurveyDaysOffsetInstall,
                    settings.LorritraUpdateReceivedDate, offer.StartLorritraSurveyDaysOffsetUpdate);
        }
    }
}
