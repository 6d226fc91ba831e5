/*
 * Declares how a scan-and-clean run is controlled: pause, resume, stop or cancel it, plus
 * asynchronous yes/no checks before and during cleaning.
 */
using System.Threading.Tasks;

namespace Alvario.Infrastructure.Scanner.Services
{
    public interface IScannerInspector
    {
        void Cancel();
        Task<bool> InitializeClean(long sizeCanBeCleaned, long countCanBeCleaned, System.Func<Task> waitingForSomething);
        void Pause();
        Task<bool> ProposeCleanSomething(long sizeWillBeCleaned, long countWillBeCleaned);
        void Resume();
        void Stop();
        Task<bool> TokensState();
    }
}
