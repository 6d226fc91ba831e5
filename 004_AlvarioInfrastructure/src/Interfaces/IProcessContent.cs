/*
 * Holds initialize, in-progress and trial-action flags for a module view.
 */
namespace Alvario.Infrastructure.Interfaces
{
    public interface IProcessContent
    {
        bool IsInitialize { get; set; }
        bool IsInProgress { get; set; }
        bool IsShowTrialAction { get; set; }
    }
}
