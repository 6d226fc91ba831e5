using Alvario.Infrastructure.TerminationProcesses.Enums;
using Alvario.Modules.MyComputer.Core.ResultModels;

namespace Alvario.Modules.MyComputer.FlashScanner.TerminationProcesses
{
    /// <summary>
    /// How the termination alert ended, and the selected result to clean.
    /// </summary>
    public class TerminationCheckResult
    {
        public TerminationCheckResult(TerminationAlertState terminationAlertState, ScannerResult scannerResult)
        {
            TerminationAlertState = terminationAlertState;
            ScannerResult = scannerResult;
        }

        public TerminationAlertState TerminationAlertState { get; }
        public ScannerResult ScannerResult { get; }
    }
}
