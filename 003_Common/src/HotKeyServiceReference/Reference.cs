using System.Windows.Input;

namespace Common.HotKeyServiceReference
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="HotKeyServiceReference.IHotKeyService", CallbackContract=typeof(IHotKeyServiceCallback))]
    public interface IHotKeyService
    {
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IHotKeyService/RegisterHotKeyListener", IsOneWay=true)]
        void RegisterHotKeyListener(string clientId, Key[][] hotKey);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IHotKeyService/UnregisterHotKeyListener", IsOneWay=true)]
        void UnregisterHotKeyListener(string clientId);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IHotKeyServiceCallback {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IHotKeyService/HotKeyPressed", IsOneWay=true)]
        void HotKeyPressed();

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IHotKeyService/HotKeyReleased", IsOneWay=true)]
        void HotKeyReleased();
    }
}
