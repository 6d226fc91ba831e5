namespace Common.TrashMonitorAppServiceReference {
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="TrashMonitorAppServiceReference.ITrashMonitorAppService")]
    public interface ITrashMonitorAppService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITrashMonitorAppService/UpdateSize", ReplyAction="http://tempuri.org/ITrashMonitorAppService/UpdateSizeResponse")]
        void UpdateSize(long currentSize);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITrashMonitorAppService/CloseWindow", ReplyAction="http://tempuri.org/ITrashMonitorAppService/CloseWindowResponse")]
        void CloseWindow();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITrashMonitorAppService/ProgressChanged", ReplyAction="http://tempuri.org/ITrashMonitorAppService/ProgressChangedResponse")]
        void ProgressChanged(double currentProgress);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ITrashMonitorAppService/CleanFinished", ReplyAction="http://tempuri.org/ITrashMonitorAppService/CleanFinishedResponse")]
        void CleanFinished(long cleanedSize);
    }
}
