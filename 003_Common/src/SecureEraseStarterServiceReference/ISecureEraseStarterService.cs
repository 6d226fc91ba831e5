namespace Common.SecureEraseStarterServiceReference
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="SecureEraseStarterServiceReference.ISecureEraseStarterService")]
    public interface ISecureEraseStarterService
    {
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISecureEraseStarterService/StartEraseService", ReplyAction="http://tempuri.org/ISecureEraseStarterService/StartEraseServiceResponse")]
        bool StartEraseService(string clientUserName, string clientId);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISecureEraseStarterService/CloseEraseService", IsOneWay=true)]
        void CloseEraseService(string clientUserName, string clientId);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISecureEraseStarterService/ExecuteCustomAction", IsOneWay=true)]
        void ExecuteCustomAction(string clientUserName, string clientId, int actionId);
    }
}
