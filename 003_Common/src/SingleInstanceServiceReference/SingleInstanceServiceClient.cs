namespace Common.SingleInstanceServiceReference {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class SingleInstanceServiceClient : System.ServiceModel.ClientBase<Common.SingleInstanceServiceReference.ISingleInstanceService>, Common.SingleInstanceServiceReference.ISingleInstanceService {
        
        public SingleInstanceServiceClient() {
        }
        
        public SingleInstanceServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public SingleInstanceServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SingleInstanceServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SingleInstanceServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public string GetID() {
            return base.Channel.GetID();
        }
        
        public string[] GetFlashDrives() {
            return base.Channel.GetFlashDrives();
        }
        
        public void ActivateWindow(string param) {
            base.Channel.ActivateWindow(param);
        }
        
        public void SendArguments(string[] args) {
            base.Channel.SendArguments(args);
        }
    }
}
