namespace Common.TrashMonitorNTServiceReference {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="TrashMonitorNTServiceReference.ITrashMonitorNTService", CallbackContract=typeof(ITrashMonitorNTServiceCallback))]
    public interface ITrashMonitorNTService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITrashMonitorNTService/RegisterWindow", IsOneWay=true)]
        void RegisterWindow();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITrashMonitorNTService/CleanTrashes", ReplyAction="http://tempuri.org/ITrashMonitorNTService/CleanTrashesResponse")]
        void CleanTrashes(long availableSize);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITrashMonitorNTService/CancelCleanTrashes", IsOneWay=true)]
        void CancelCleanTrashes();
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface ITrashMonitorNTServiceCallback
    {
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITrashMonitorNTService/UpdateSize", ReplyAction="http://tempuri.org/ITrashMonitorNTService/UpdateSizeResponse")]
        void UpdateSize(long currentSize);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITrashMonitorNTService/CloseWindow", ReplyAction="http://tempuri.org/ITrashMonitorNTService/CloseWindowResponse")]
        void CloseWindow();

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITrashMonitorNTService/ProgressChanged", ReplyAction="http://tempuri.org/ITrashMonitorNTService/ProgressChangedResponse")]
        void ProgressChanged(double currentProgress);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITrashMonitorNTService/CleanFinished", ReplyAction="http://tempuri.org/ITrashMonitorNTService/CleanFinishedResponse")]
        void CleanFinished(long cleanedSize, bool limitationDenied, bool securityDenied);
    }
}
