namespace Common.SecureEraseNTServiceReference {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class SecureEraseNTServiceClient : System.ServiceModel.DuplexClientBase<Common.SecureEraseNTServiceReference.ISecureEraseNTService>, Common.SecureEraseNTServiceReference.ISecureEraseNTService {
        
        public SecureEraseNTServiceClient(System.ServiceModel.InstanceContext callbackInstance) : 
                base(callbackInstance) {
        }
        
        public SecureEraseNTServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName) : 
                base(callbackInstance, endpointConfigurationName) {
        }
        
        public SecureEraseNTServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }
        
        public SecureEraseNTServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }
        
        public SecureEraseNTServiceClient(System.ServiceModel.InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, binding, remoteAddress) {
        }
        
        public bool RegisterWindow() {
            return base.Channel.RegisterWindow();
        }
        
        public void CleanState() {
            base.Channel.CleanState();
        }
        
        public bool AddFilesOrDirectoriesToDelete(string[] paths) {
            return base.Channel.AddFilesOrDirectoriesToDelete(paths);
        }
        
        public bool RemoveFilesOrDirectoriesToDelete(string[] paths) {
            return base.Channel.RemoveFilesOrDirectoriesToDelete(paths);
        }
        
        public void EraseFiles(long availableSize) {
            base.Channel.EraseFiles(availableSize);
        }
        
        public void PauseErase() {
            base.Channel.PauseErase();
        }
        
        public void ResumeErase() {
            base.Channel.ResumeErase();
        }
        
        public void CancelErase() {
            base.Channel.CancelErase();
        }
    }
}
