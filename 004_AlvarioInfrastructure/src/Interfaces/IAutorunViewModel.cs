namespace Alvario.Infrastructure.Interfaces
{
    /// <summary>
    /// The view model of the startup programs module, resolved by its view.
    /// </summary>
    public interface IAutorunViewModel : IMainViewModel
    {
    }
}
