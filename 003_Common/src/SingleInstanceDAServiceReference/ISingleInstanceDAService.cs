namespace Common.SingleInstanceDAServiceReference {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="SingleInstanceDAServiceReference.ISingleInstanceDAService")]
    public interface ISingleInstanceDAService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISingleInstanceDAService/GetID", ReplyAction="http://tempuri.org/ISingleInstanceDAService/GetIDResponse")]
        string GetID();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISingleInstanceDAService/ActivateWindow", IsOneWay=true)]
        void ActivateWindow(string param);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISingleInstanceDAService/SendArguments", IsOneWay=true)]
        void SendArguments(string[] args);
    }
}
