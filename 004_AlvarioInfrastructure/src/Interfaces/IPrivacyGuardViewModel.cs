namespace Alvario.Infrastructure.Interfaces
{
    /// <summary>
    /// The view model of the privacy module, resolved by its view.
    /// </summary>
    public interface IPrivacyGuardViewModel : IMainViewModel
    {
    }
}
