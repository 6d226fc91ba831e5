namespace Alvario.Infrastructure.Interfaces
{
    /// <summary>
    /// The view model of the registry module, resolved by its view.
    /// </summary>
    public interface IRegistryViewModel : IMainViewModel
    {
    }
}
