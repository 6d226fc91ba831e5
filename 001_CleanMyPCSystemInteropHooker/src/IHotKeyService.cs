/*
 * Duplex WCF contract: a client registers a hot key under its client id and gets HotKeyPressed and
 * HotKeyReleased callbacks through IHotKeyAppService.
 */
using System.ServiceModel;
using System.Windows.Input;

namespace CleanMyPCSystemInterop.Hooker
{
    [ServiceContract(CallbackContract = typeof(IHotKeyAppService))]
    interface IHotKeyService
    {
        /// <summary>
        /// One-way, so the caller gets no reply or fault from registration.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void RegisterHotKeyListener(string clientId, Key[][] hotKey);

        [OperationContract(IsOneWay = true)]
        void UnregisterHotKeyListener(string clientId);
    }

    public interface IHotKeyAppService
    {
        [OperationContract(IsOneWay = true)]
        void HotKeyPressed();

        [OperationContract(IsOneWay = true)]
        void HotKeyReleased();
    }
}
