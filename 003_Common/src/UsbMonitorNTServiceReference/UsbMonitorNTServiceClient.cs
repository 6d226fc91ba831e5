namespace Common.UsbMonitorNTServiceReference {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class UsbMonitorNTServiceClient : System.ServiceModel.DuplexClientBase<Common.UsbMonitorNTServiceReference.IUsbMonitorNTService>, Common.UsbMonitorNTServiceReference.IUsbMonitorNTService {
        
        public UsbMonitorNTServiceClient(System.ServiceModel.InstanceContext callbackInstance) : 
                base(callbackInstance) {
        }
        
        public UsbMonitorNTServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName) : 
                base(callbackInstance, endpointConfigurationName) {
        }
        
        public UsbMonitorNTServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, string remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }
        
        public UsbMonitorNTServiceClient(System.ServiceModel.InstanceContext callbackInstance, string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, endpointConfigurationName, remoteAddress) {
        }
        
        public UsbMonitorNTServiceClient(System.ServiceModel.InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, binding, remoteAddress) {
        }
        
        public bool RegisterWindow() {
            return base.Channel.RegisterWindow();
        }
        
        public void CleanTrashes(long availableSize) {
            base.Channel.CleanTrashes(availableSize);
        }
        
        public void CancelCleanTrashes() {
            base.Channel.CancelCleanTrashes();
        }
        
        public void AddToIgnoreList() {
            base.Channel.AddToIgnoreList();
        }
    }
}
