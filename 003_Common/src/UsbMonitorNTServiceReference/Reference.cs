namespace Common.UsbMonitorNTServiceReference {

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="UsbMonitorNTServiceReference.IUsbMonitorNTService", CallbackContract=typeof(IUsbMonitorNTServiceCallback))]
    public interface IUsbMonitorNTService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUsbMonitorNTService/RegisterWindow", ReplyAction="http://tempuri.org/IUsbMonitorNTService/RegisterWindowResponse")]
        bool RegisterWindow();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUsbMonitorNTService/CleanTrashes", ReplyAction="http://tempuri.org/IUsbMonitorNTService/CleanTrashesResponse")]
        void CleanTrashes(long availableSize);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUsbMonitorNTService/CancelCleanTrashes", IsOneWay=true)]
        void CancelCleanTrashes();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUsbMonitorNTService/AddToIgnoreList", ReplyAction="http://tempuri.org/IUsbMonitorNTService/AddToIgnoreListResponse")]
        void AddToIgnoreList();
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IUsbMonitorNTServiceCallback {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUsbMonitorNTService/ProgressChanged", ReplyAction="http://tempuri.org/IUsbMonitorNTService/ProgressChangedResponse")]
        void ProgressChanged(double currentProgress);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUsbMonitorNTService/CleanFinished", ReplyAction="http://tempuri.org/IUsbMonitorNTService/CleanFinishedResponse")]
        void CleanFinished(long cleanedSize, int numberOfCleanedItems, bool limitationDenied, bool securityDenied);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IUsbMonitorNTService/CloseWindow", IsOneWay=true)]
        void CloseWindow();
    }
}
