using System;
using System.Threading.Tasks;
using Alvario.Infrastructure.Scanner.Services;
using Alvario.Modules.MyComputer.Core.FlashScannerEvents;
using Alvario.Modules.MyComputer.Core.ResultModels;

namespace Alvario.Modules.MyComputer.FlashScanner.Interfaces
{
    /// <summary>
    /// Finds junk by the definitions in the junk database and deletes it; the inspector steers a
    /// run (pause, stop) and holds the trial limit.
    /// </summary>
    public interface IFlashScannerService
    {
        event EventHandler<ProgressChangedEventArgs> ScanProgressChanged;
        event EventHandler<ScannerProgressEventArgs> CurrentPathChanged;
        event EventHandler<ScanSizeChangedEventArgs> ScanningSizeChanged;
        event EventHandler<CleanerProgressChangedEventArgs> CleanProgressChanged;

        Task<ScannerResult> Scan(IScannerInspector inspector);

        /// <summary>
        /// Deletes every file of the result; a fake clean only counts them.
        /// </summary>
        Task<CleanerResult> Clean(ScannerResult scannerResult, IScannerInspector inspector, bool isFakeClean);

        void AddToIgnoreList(string item);
    }
}
