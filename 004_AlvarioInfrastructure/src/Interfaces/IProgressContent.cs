/*
 * Holds progress state; Done and Set return Task so they can be awaited, alongside a settable
 * ProgressValue and UpdateProgressValue.
 */
using System.Threading.Tasks;

namespace Alvario.Infrastructure.Interfaces
{
    public interface IProgressContent
    {
        bool IsIndeterminate { get; set; }
        bool IsInProgress { get; set; }
        double ProgressValue { get; set; }

        Task Done();
        Task Set();
        void UpdateProgressValue(double value);
    }
}
