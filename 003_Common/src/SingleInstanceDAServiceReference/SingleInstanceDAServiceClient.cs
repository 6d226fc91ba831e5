namespace Common.SingleInstanceDAServiceReference {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class SingleInstanceDAServiceClient : System.ServiceModel.ClientBase<ISingleInstanceDAService>, ISingleInstanceDAService {
        
        public SingleInstanceDAServiceClient() {
        }
        
        public SingleInstanceDAServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public SingleInstanceDAServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SingleInstanceDAServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public SingleInstanceDAServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public string GetID() {
            return base.Channel.GetID();
        }
        
        public void ActivateWindow(string param) {
            base.Channel.ActivateWindow(param);
        }
        
        public void SendArguments(string[] args) {
            base.Channel.SendArguments(args);
        }
    }
}
