/*
 * Exposes one settable boolean per named animation, so a single object holds the on or off state
 * of every animation the main views name.
 */
namespace Alvario.Infrastructure.Interfaces
{
    public interface IAnimationContent
    {
        bool RunCompletedViewAnimation { get; set; }
        /// <summary>
        /// Flags named From...To... join two views that also appear in MyComputerModuleView, such
        /// as MainSearchingView and MainCleanCompletedView; renaming a view there does not rename
        /// these flags.
        /// </summary>
        bool RunFromMainSearchingViewToMainCleanCompletedViewAnimation { get; set; }
        bool RunFromMainSearchingViewToMainSearchViewAnimation { get; set; }
        bool RunFromShowDetailsToCleaningViewAnimation { get; set; }
        bool RunFromShowDetailsToWaitToCleanAnimation { get; set; }
        bool RunMainViewAnimation { get; set; }
        bool RunShowDetailsViewAnimation { get; set; }
        bool RunShowMainCleanCompletedViewAnimation { get; set; }
        bool RunShowMainCleaningViewAnimation { get; set; }
        bool RunShowMainCleanViewAnimation { get; set; }
        bool RunShowMainSearchingViewAnimation { get; set; }
        bool RunShowMainSearchViewAnimation { get; set; }
        bool RunStartMainViewAnimation { get; set; }
        bool RunTutorialViewAnimation { get; set; }
        bool RunTutorialViewFromMainViewAnimation { get; set; }
        bool RunFromShowDetailsToShowCleanManuallyViewAnimation { get; set; }
        bool RunFromMainCleanToShowCleanManuallyViewAnimation { get; set; }
        bool RunFromShowCleanManuallyViewToShowDetailsAnimation { get; set; }
    }
}
