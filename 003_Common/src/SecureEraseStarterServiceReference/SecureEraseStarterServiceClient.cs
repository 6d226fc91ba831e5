namespace Common.SecureEraseStarterServiceReference {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class SecureEraseStarterServiceClient : System.ServiceModel.ClientBase<Common.SecureEraseStarterServiceReference.ISecureEraseStarterService>, Common.SecureEraseStarterServiceReference.ISecureEraseStarterService {
        
        public SecureEraseStarterServiceClient() {
        }
        
        public SecureEraseStarterServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public SecureEraseStarterServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SecureEraseStarterServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SecureEraseStarterServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public bool StartEraseService(string clientUserName, string clientId) {
            return base.Channel.StartEraseService(clientUserName, clientId);
        }
        
        public void CloseEraseService(string clientUserName, string clientId) {
            base.Channel.CloseEraseService(clientUserName, clientId);
        }
        
        public void ExecuteCustomAction(string clientUserName, string clientId, int actionId) {
            base.Channel.ExecuteCustomAction(clientUserName, clientId, actionId);
        }
    }
}
