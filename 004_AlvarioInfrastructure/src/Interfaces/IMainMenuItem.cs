namespace Alvario.Infrastructure.Interfaces
{
     /// <summary>
    /// Interface for a menu-item on the main window.
    /// </summary>
    public interface IMainMenuItem
    {
        /// <summary>
        /// Gets a value indicating whether this instance is in progress.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is in progress; otherwise, <c>false</c>.
        /// </value>
        bool IsInProgress { get; set; }
    }
}
