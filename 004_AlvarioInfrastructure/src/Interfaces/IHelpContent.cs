/*
 * Holds a help view object, an expanded flag and a command for the expand button.
 */
using System.Windows.Input;

namespace Alvario.Infrastructure.Interfaces
{
    public interface IHelpContent
    {
        ICommand ExpandedHelpViewBtn { get; set; }
        object HelpView { get; set; }
        bool IsExpandedHelpView { get; set; }
    }
}
