namespace Common.SecureEraseNTServiceReference {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="SecureEraseNTServiceReference.ISecureEraseNTService", CallbackContract=typeof(ISecureEraseNTServiceCallback))]
    public interface ISecureEraseNTService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISecureEraseNTService/RegisterWindow", ReplyAction="http://tempuri.org/ISecureEraseNTService/RegisterWindowResponse")]
        bool RegisterWindow();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISecureEraseNTService/CleanState", IsOneWay=true)]
        void CleanState();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISecureEraseNTService/AddFilesOrDirectoriesToDelete", ReplyAction="http://tempuri.org/ISecureEraseNTService/AddFilesOrDirectoriesToDeleteResponse")]
        bool AddFilesOrDirectoriesToDelete(string[] paths);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISecureEraseNTService/RemoveFilesOrDirectoriesToDelete", ReplyAction="http://tempuri.org/ISecureEraseNTService/RemoveFilesOrDirectoriesToDeleteResponse")]
        bool RemoveFilesOrDirectoriesToDelete(string[] paths);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISecureEraseNTService/EraseFiles", ReplyAction="http://tempuri.org/ISecureEraseNTService/EraseFilesResponse")]
        void EraseFiles(long availableSize);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISecureEraseNTService/PauseErase", ReplyAction="http://tempuri.org/ISecureEraseNTService/PauseEraseResponse")]
        void PauseErase();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISecureEraseNTService/ResumeErase", ReplyAction="http://tempuri.org/ISecureEraseNTService/ResumeEraseResponse")]
        void ResumeErase();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISecureEraseNTService/CancelErase", IsOneWay=true)]
        void CancelErase();
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface ISecureEraseNTServiceCallback {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISecureEraseNTService/ReportCannotEraseFiles", ReplyAction="http://tempuri.org/ISecureEraseNTService/ReportCannotEraseFilesResponse")]
        void ReportCannotEraseFiles(string[] paths, bool accessDenied);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISecureEraseNTService/ReportFilesChangingFinished", ReplyAction="http://tempuri.org/ISecureEraseNTService/ReportFilesChangingFinishedResponse")]
        void ReportFilesChangingFinished(long currentSize);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISecureEraseNTService/ProgressChanged", ReplyAction="http://tempuri.org/ISecureEraseNTService/ProgressChangedResponse")]
        void ProgressChanged(double currentProgress);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISecureEraseNTService/CleanFinished", ReplyAction="http://tempuri.org/ISecureEraseNTService/CleanFinishedResponse")]
        void CleanFinished(long cleanedSize, int numberOfCleanedItems, bool limitationDenied, bool securityDenied);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ISecureEraseNTService/ExecuteCommand", IsOneWay=true)]
        void ExecuteCommand(int command);
    }
}
