namespace Common.SingleInstanceServiceReference {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="SingleInstanceServiceReference.ISingleInstanceService")]
    public interface ISingleInstanceService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISingleInstanceService/GetID", ReplyAction="http://tempuri.org/ISingleInstanceService/GetIDResponse")]
        string GetID();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISingleInstanceService/GetFlashDrives", ReplyAction="http://tempuri.org/ISingleInstanceService/GetFlashDrivesResponse")]
        string[] GetFlashDrives();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISingleInstanceService/ActivateWindow", IsOneWay=true)]
        void ActivateWindow(string param);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISingleInstanceService/SendArguments", IsOneWay=true)]
        void SendArguments(string[] args);
    }
}
