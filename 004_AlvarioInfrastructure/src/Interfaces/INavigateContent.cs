/*
 * Holds a navigate button's text, its visibility flag and the ICommand it runs.
 */
using System.Windows.Input;

namespace Alvario.Infrastructure.Interfaces
{
    public interface INavigateContent
    {
        string ButtonNavigateText { get; set; }
        bool IsShowNavigateButton { get; set; }
        ICommand NavigateCommand { get; set; }
    }
}
