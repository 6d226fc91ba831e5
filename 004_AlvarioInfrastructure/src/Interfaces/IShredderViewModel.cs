namespace Alvario.Infrastructure.Interfaces
{
    /// <summary>
    /// The view model of the shredder module, resolved by its view.
    /// </summary>
    public interface IShredderViewModel : IMainViewModel
    {
    }
}
