using Alvario.Modules.MyComputer.FlashScanner.Interfaces;

namespace Alvario.Modules.MyComputer.FlashScanner.Model
{
    public class FlashScannerModel : IFlashScannerModel
    {
        public bool IsStopped { get; set; }
        public bool IsCancellationRequested { get; set; }
        public bool IsActivationLimitReached { get; set; }
    }
}
