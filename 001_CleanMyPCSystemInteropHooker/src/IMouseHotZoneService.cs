/*
 * Duplex WCF contract: a client registers a screen rectangle under its client id, and the service
 * calls back through IMouseHotZoneAppService as the mouse crosses it.
 */
using System.ServiceModel;

namespace CleanMyPCSystemInterop.Hooker
{
    [ServiceContract(CallbackContract = typeof(IMouseHotZoneAppService))]
    interface IMouseHotZoneService
    {
        [OperationContract(IsOneWay = true)]
        void RegisterHotZoneListener(string clientId, int x, int y, int width, int height);

        [OperationContract(IsOneWay = true)]
        void UnregisterHotZoneListener(string clientId);
    }

    public interface IMouseHotZoneAppService
    {
        /// <summary>
        /// Each callback carries whether the left mouse button was held down at the crossing.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void MouseEnterHotZone(bool leftButtonDown);

        [OperationContract(IsOneWay = true)]
        void MouseLeaveHotZone(bool leftButtonDown);
    }
}
