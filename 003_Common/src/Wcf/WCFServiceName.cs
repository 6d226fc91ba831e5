/*
 * Names fourteen WCF services; their values run from zero to thirteen in declared order, so
 * inserting a member renumbers every later one.
 */
namespace Common.Wcf
{
    public enum WCFServiceName
    {
        SingleInstance,
        SingleInstanceDA,
        Logging,
        CmpDataFiles,
        TrashMonitorNT,
        TrashMonitorApp,
        UsbMonitorNT,
        UsbMonitorApp,
        SecureEraseNT,
        SecureEraseApp,
        SecureEraseStarter,
        ActivationNT,
        MouseHotZone,
        HotKey
    }
}
