/*
 * Holds a survey state plus a minimum launch count, region and UI language lists, and install and
 * update day offsets for a special offer and a survey.
 */
using Alvario.Infrastructure.Enums.Settings;

namespace Alvario.Infrastructure.Lorritra.Interfaces
{
    public interface ILorritraSettings
    {
        LorritraSurveyState LorritraSurveyState { get; set; }
        int SpecialOfferForLorritraMinimumLaunchesCount { get; set; }
        string[] SpecialOfferForLorritraRegions { get; set; }
        string[] SpecialOfferForLorritraUiLanguage { get; set; }
        int StartLorritraSurveyDaysOffsetInstall { get; set; }
        int StartLorritraSurveyDaysOffsetUpdate { get; set; }
    }
}
