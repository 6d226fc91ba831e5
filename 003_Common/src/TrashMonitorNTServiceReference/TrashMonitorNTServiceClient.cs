namespace Common.TrashMonitorNTServiceReference {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class TrashMonitorNTServiceClient : System.ServiceModel.DuplexClientBase<Common.TrashMonitorNTServiceReference.ITrashMonitorNTService>, Common.TrashMonitorNTServiceReference.ITrashMonitorNTService {
        
        public TrashMonitorNTServiceClient(System.ServiceModel.InstanceContext callbackInstance) : 
                base(callbackInstance) {
        }
        
        public TrashMonitorNTServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName) : 
                base(callbackInstance, endpointConfigurationName) {
        }
        
        public TrashMonitorNTServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }
        
        public TrashMonitorNTServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }
        
        public TrashMonitorNTServiceClient(System.ServiceModel.InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, binding, remoteAddress) {
        }
        
        public void RegisterWindow() {
            base.Channel.RegisterWindow();
        }
        
        public void CleanTrashes(long availableSize) {
            base.Channel.CleanTrashes(availableSize);
        }
        
        public void CancelCleanTrashes() {
            base.Channel.CancelCleanTrashes();
        }
    }
}
