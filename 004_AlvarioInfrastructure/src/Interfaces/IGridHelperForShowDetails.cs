/*
 * Has a border visibility and a Loaded handler with the RoutedEventHandler signature.
 */
using System.Windows;

namespace Alvario.Infrastructure.Interfaces
{
    public interface IGridHelperForShowDetails
    {
        Visibility VisibilityBorder { get; set; }
        void ShowDetailsGridOnLoaded(object sender, RoutedEventArgs e);
    }
}
