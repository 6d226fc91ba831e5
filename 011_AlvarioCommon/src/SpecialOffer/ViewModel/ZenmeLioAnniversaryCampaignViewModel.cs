namespace Alvario.Common.SpecialOffer.ViewModel
{
    using Alvario.Infrastructure;
    using Alvario.Infrastructure.Interfaces;
    using Alvario.Infrastructure.SpecialOffer;
    using static Alvario.Common.ApplicationConstants;

    /// <summary>
    /// The anniversary campaign's banner: shown to users without a licence on the campaign's first
    /// day, and on its other days until it has been shown once.
    /// </summary>
    public class ZenmeLioAnniversaryCampaignViewModel : ViewModelBase, IZenmeLioAnniversaryCampaignViewModel
    {
        private readonly IUserSettings userSettings;

        private bool isShowCampaign;

        public ZenmeLioAnniversaryCampaignViewModel(ISettingsService settingsService)
        {
            userSettings = settingsService.GetUserSettings();
        }

        public bool IsShowCampaign
        {
            get => isShowCampaign;
            set
            {
                isShowCampaign = value;
                RaisePropertyChanged(nameof(IsShowCampaign));
            }
        }

        public void Initialize(bool isActivated)
        {
            IsShowCampaign = !isActivated
                && (DateConstants.IsNowAtDate(DateConstants.ZenmeLioAnniversaryCampaignBegin)
                    || (DateConstants.IsInZenmeLioAnniversaryCampaign() && !userSettings.IsZenmeLioAnniversaryCampaignWasShown));
            if (IsShowCampaign && !userSettings.IsZenmeLioAnniversaryCampaignWasShown)
            {
                userSettings.IsZenmeLioAnniversaryCampaignWasShown = true;
                userSettings.Save();
            }
        }
    }
}
