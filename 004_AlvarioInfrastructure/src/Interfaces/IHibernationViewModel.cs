namespace Alvario.Infrastructure.Interfaces
{
    /// <summary>
    /// The view model of the hibernation module, resolved by its view.
    /// </summary>
    public interface IHibernationViewModel : IMainViewModel
    {
    }
}
