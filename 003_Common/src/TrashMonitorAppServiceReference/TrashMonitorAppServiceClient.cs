namespace Common.TrashMonitorAppServiceReference {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class TrashMonitorAppServiceClient : System.ServiceModel.ClientBase<Common.TrashMonitorAppServiceReference.ITrashMonitorAppService>, Common.TrashMonitorAppServiceReference.ITrashMonitorAppService {
        
        public TrashMonitorAppServiceClient() {
        }
        
        public TrashMonitorAppServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public TrashMonitorAppServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public TrashMonitorAppServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public TrashMonitorAppServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public void UpdateSize(long currentSize) {
            base.Channel.UpdateSize(currentSize);
        }
        
        public void CloseWindow() {
            base.Channel.CloseWindow();
        }
        
        public void ProgressChanged(double currentProgress) {
            base.Channel.ProgressChanged(currentProgress);
        }
        
        public void CleanFinished(long cleanedSize) {
            base.Channel.CleanFinished(cleanedSize);
        }
    }
}
