namespace Alvario.Infrastructure.Interfaces
{
    /// <summary>
    /// A module's main view; it hands itself to its view model as ViewCore, which the shell shows.
    /// </summary>
    public interface IMainView
    {
    }
}
