namespace Common.CmpDataFilesServiceReference {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class CmpDataFilesServiceClient : System.ServiceModel.ClientBase<Common.CmpDataFilesServiceReference.ICmpDataFilesService>, Common.CmpDataFilesServiceReference.ICmpDataFilesService {
        
        public CmpDataFilesServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public byte[] GetCleanMyPCDataFileContent(string fileName) {
            return base.Channel.GetCleanMyPCDataFileContent(fileName);
        }
        
        public void SaveCleanMyPCDataFileContent(string fileName, byte[] content) {
            base.Channel.SaveCleanMyPCDataFileContent(fileName, content);
        }
    }
}
