/*
 * Lists the steps reported through an inspector's callback, implicitly numbered 0 to 3 in declared
 * order.
 */
namespace Alvario.Infrastructure.Activation.Enums
{
    public enum ActivationInspectorCallBack
    {
        BeforeShowActivationWindow,
        AfterShowActivationWindow,
        Activate,
        StopScanOrClean,
    }
}
