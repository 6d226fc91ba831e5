/*
 * Extends IProgressContent with item text, an icon, a navigation target and a taskbar progress
 * state, so implementers must supply the progress members as well.
 */
using System.Windows.Shell;
using Alvario.Infrastructure.Enums.Modules;

namespace Alvario.Infrastructure.Interfaces
{
    public interface ICommonContent : IProgressContent
    {
        string IconFile { get; set; }
        string InfoTextItem { get; set; }
        bool IsShowInfoLabel { get; set; }
        string ItemDescription { get; set; }
        ModuleView ModuleViewNavigate { get; set; }
        string NameItem { get; set; }
        TaskbarItemProgressState ProgressState { get; set; }
    }
}
