using System.Threading.Tasks;
using CleanMyPC.Controls.WindowControls;

namespace CleanMyPC.Interfaces
{
    /// <summary>
    /// A window that shows dialogs over itself, dimmed by an overlay.
    /// </summary>
    public interface IBaseWindow
    {
        Task ShowDialogAsync(OverlayDialog dialog);

        Task ShowOverlayAsync();

        Task HideOverlayAsync();

        bool IsOverlayVisible();
    }
}
