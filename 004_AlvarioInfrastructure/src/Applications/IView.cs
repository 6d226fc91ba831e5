/*
 * Anything exposing a settable, untyped DataContext object can serve as a view.
 */
namespace Alvario.Infrastructure.Applications
{
    public interface IView
    {
        #region Properties

        object DataContext { get; set; }

        #endregion Properties
    }

}
