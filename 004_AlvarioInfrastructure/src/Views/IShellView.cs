/*
 * A shell window view, built on IView, that can be shown and closed.
 */
using Alvario.Infrastructure.Applications;

namespace Alvario.Infrastructure.Views
{
    public interface IShellView : IView
    {
        void Close();
        void Show();
    }
}
