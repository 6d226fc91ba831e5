/*
 * View identifiers numbered 0 to 13 by position. Near-duplicates such as MainView and Main are
 * distinct values, and inserting a member renumbers every member after it.
 */
namespace Alvario.Infrastructure.Enums.Modules
{
    public enum ModuleView
    {
        TutorialView,
        MainView,
        CompletedView,
        ManualRemovalView,
        Completed,
        Main,
        Tutorial,
        TutorialControl,
        ShowCleanManualy,
        StartControl,
        CleanManuallyWholePC,
        ShowDetails,
        FinishedView,
        StarView,
    }
}
