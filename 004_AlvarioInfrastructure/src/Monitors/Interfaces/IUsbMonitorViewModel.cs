/*
 * Receives USB clean progress and a finish call with the size, item count and two denial flags,
 * plus Close.
 */
namespace Alvario.Infrastructure.Monitors.Interfaces
{
    public interface IUsbMonitorViewModel
    {
        void Close();

        void UpdateUsbCleanProgress(double currentProgress);
        void UsbCleanFinished(long cleanedSize, int numberOfCleanedItems, bool limitationDenied, bool securityDenied);
    }
}
