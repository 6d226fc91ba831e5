/*
 * Lists registry manager states: four dashboard states numbered 0 to 3, then six working states
 * from DashboardRegistryClean at 4 to End at 9.
 */
namespace Alvario.Infrastructure.Helper
{
    public enum RegistryManagerState
    {
        DashboardFirstRun,
        DashboardNormalRun,
        DashboardCleanComplete,
        DashboardCleanStopComplete,

        DashboardRegistryClean,
        Cleaner,
        StartRemove,
        RemovedAllSelected,
        Error,
        End,
    }
}
