/*
 * Adds suggest content, the installed app count and size, and calls to prepare, show and hide the
 * suggestion to the main view model members.
 */
namespace Alvario.Infrastructure.Interfaces
{
    public interface ICompleteUninstallViewModel : IMainViewModel
    {
        ISuggestContent SuggestContent { get; }
        long InstalledAppsCount { get; set; }
        double InstalledAppsSize { get; set; }
        void PrepareForSuggestUninstallerModule();
        void HideSuggest();
        void ShowSuggest();
    }
}
