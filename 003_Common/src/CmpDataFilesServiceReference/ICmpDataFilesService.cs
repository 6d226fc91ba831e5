namespace Common.CmpDataFilesServiceReference {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="CmpDataFilesServiceReference.ICmpDataFilesService")]
    public interface ICmpDataFilesService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICmpDataFilesService/GetCleanMyPCDataFileContent", ReplyAction="http://tempuri.org/ICmpDataFilesService/GetCleanMyPCDataFileContentResponse")]
        byte[] GetCleanMyPCDataFileContent(string fileName);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ICmpDataFilesService/SaveCleanMyPCDataFileContent", ReplyAction="http://tempuri.org/ICmpDataFilesService/SaveCleanMyPCDataFileContentResponse")]
        void SaveCleanMyPCDataFileContent(string fileName, byte[] content);
    }
}
