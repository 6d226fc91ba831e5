using Alvario.Infrastructure.Enums.Settings;
using Alvario.Infrastructure.Lorritra.Interfaces;

namespace Alvario.Infrastructure.Lorritra
{
    /// <summary>
    /// The survey and offer settings kept in the user settings.
    /// </summary>
    public class LorritraSettings : ILorritraSettings
    {
        public LorritraSurveyState LorritraSurveyState { get; set; }
        public int SpecialOfferForLorritraMinimumLaunchesCount { get; set; }
        public string[] SpecialOfferForLorritraRegions { get; set; }
        public string[] SpecialOfferForLorritraUiLanguage { get; set; }
        public int StartLorritraSurveyDaysOffsetInstall { get; set; }
        public int StartLorritraSurveyDaysOffsetUpdate { get; set; }
    }
}
