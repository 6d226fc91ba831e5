/*
 * Receives trash size updates, clean progress and a finish call with the cleaned size and two
 * denial flags, plus Close.
 */
namespace Alvario.Infrastructure.Monitors.Interfaces
{
    public interface ITrashMonitorViewModel
    {
        void UpdateTrashSize(long currentSize);

        void Close();

        void UpdateTrashCleanProgress(double currentProgress);

        void TrashCleanFinished(long cleanedSize, bool limitationDenied, bool securityDenied);
    }
}
