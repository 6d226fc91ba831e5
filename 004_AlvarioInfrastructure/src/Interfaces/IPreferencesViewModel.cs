namespace Alvario.Infrastructure.Interfaces
{
    /// <summary>
    /// The view model of the preferences page.
    /// </summary>
    public interface IPreferencesViewModel
    {
    }
}
