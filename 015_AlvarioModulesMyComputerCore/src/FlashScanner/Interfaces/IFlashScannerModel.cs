namespace Alvario.Modules.MyComputer.FlashScanner.Interfaces
{
    /// <summary>
    /// State of the current scan or clean, shared by the view model and the inspector.
    /// </summary>
    public interface IFlashScannerModel
    {
        bool IsStopped { get; set; }
        bool IsCancellationRequested { get; set; }
        /// <summary>
        /// Set when an unactivated copy used up its trial allowance during a clean.
        /// </summary>
        bool IsActivationLimitReached { get; set; }
    }
}
