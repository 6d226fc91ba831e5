namespace Alvario.Infrastructure.Interfaces
{
    /// <summary>
    /// The view model of the browser extensions module, resolved by its view.
    /// </summary>
    public interface IExtensionViewModel : IMainViewModel
    {
    }
}
