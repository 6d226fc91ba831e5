namespace Common.ActivationNTServiceReference {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ActivationNTServiceReference.IActivationNTService", CallbackContract=typeof(IActivationNTServiceCallback))]
    public interface IActivationNTService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IActivationNTService/StartActivationProcess", IsOneWay=true)]
        void StartActivationProcess();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IActivationNTService/AddReportActivatedListener", IsOneWay=true)]
        void AddReportActivatedListener(string Id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IActivationNTService/RemoveReportActivatedListener", IsOneWay=true)]
        void RemoveReportActivatedListener(string Id);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IActivationNTService/ReportActivated", IsOneWay=true)]
        void ReportActivated();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IActivationNTService/GetIsActivated", ReplyAction="http://tempuri.org/IActivationNTService/GetIsActivatedResponse")]
        bool GetIsActivated();
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IActivationNTServiceCallback {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IActivationNTService/OnActivated", IsOneWay=true)]
        void OnActivated();
    }
}
