/*
 * Holds user settings, from install and update dates to offer, survey, language, sound and
 * onboarding values. It also exposes saving, a closed status per id, and an async refresh from
 * remote configuration.
 */
using Alvario.Infrastructure.Collections;
using Alvario.Infrastructure.Enums.Settings;
using Alvario.Infrastructure.Lorritra;
using Alvario.Infrastructure.RemoteConfiguration;
using Alvario.Infrastructure.UserSettings;
using System;
using System.Threading.Tasks;

namespace Alvario.Infrastructure.Interfaces
{
    public interface IUserSettings
    {
        /// <summary>
        /// This date is get-only here, unlike the other dates, so callers can read it but not set
        /// it through this interface.
        /// </summary>
        DateTime? CMPCInstallDate { get; }
        DateTime LastUpdatedDate { get; set; }
        int RemoteConfigurationRevision { get; set; }
        long TotalCleaned { get; set; }
        int StartJackDiscountDaysOffsetInstall { get; set; }
        int StartJackDiscountDaysOffsetUpdate { get; set; }
        string[] SpecialOfferForJackRegions { get; set; }
        int SpecialOfferForJackDiscount { get; set; }
        string SpecialOfferForJackCampaignName { get; set; }
        DateTime? JackUpdateReceivedDate { get; set; }
        LanguageList LanguageSettings { get; set; }
        int SpecialOfferForJackMinimumLaunchesCount { get; set; }
        bool IsSpecialOfferBanerForJackWasClosed { get; set; }
        bool IsMothersDayBannerWasClosed { get; set; }
        bool IsZenmeLioAnniversaryCampaignWasShown { get; set; }
        string InterfaceLanguage { get; set; }
        DateTime? LorritraUpdateReceivedDate { get; set; }
        LorritraSettings LorritraSettings { get; set; }
        /// <summary>
        /// Keyed by string with a bool per key; GetClosedStatus and SetClosedStatus take the same
        /// kind of string id and bool flag.
        /// </summary>
        XmlSerializableDictionary<string, bool> CloseablePromosClosedStatus { get; set; }
        bool EnableSounds { get; set; }
        bool MultiUninstallerWasFullyUsedAtOnce { get; set; }
        ActivationTestType ActivationTestType { get; set; }
        bool OnboardingFinishedSuccessfully { get; set; }
        bool OnboardingEmailWasSent { get; set; }
        string OnboardingUserEmail { get; set; }
        bool ShouldHideBadgeForHelp { get; set; }
        DateTime? LastTimeTerminationAlertWasShownDate { get; set; }

        /// <summary>
        /// isBackup defaults to true, so a plain Save() call passes true.
        /// </summary>
        void Save(bool isBackup = true);
        bool GetClosedStatus(string id);
        void SetClosedStatus(string id, bool status);
        /// <summary>
        /// Both parameters default to null, since the default of an interface type is null, and the
        /// result is a Task carrying a RemoteConfigurationState.
        /// </summary>
        Task<RemoteConfigurationState> UpdateFromRemoteConfig(IRemoteConfigurationManager remoteConfigurationManager = default(IRemoteConfigurationManager),
            IRemoteConfigurationHttpWebRequestFactory httpWebRequestFactory = default(IRemoteConfigurationHttpWebRequestFactory));
    }
}
