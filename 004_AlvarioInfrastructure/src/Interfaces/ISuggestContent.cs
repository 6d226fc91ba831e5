/*
 * Holds show and hide animation flags for the suggestion and the logo, a z-index, a SizeChanged
 * handler, and calls to prepare and switch the suggest view.
 */
using System.Windows;

namespace Alvario.Infrastructure.Interfaces
{
    public interface ISuggestContent
    {
        bool RunHideLogoWhenSuggestAnimation { get; set; }
        bool RunHideSuggestAnimation { get; set; }
        bool RunShowLogoWhenSuggestAnimation { get; set; }
        bool RunShowSuggestAnimation { get; set; }
        int ZIndex { get; set; }

        void MainWorkGridSizeChanged(object sender, SizeChangedEventArgs e);
        void PrepareSuggestUninstallerModule();
        void SuggestChangeView();
    }
}
