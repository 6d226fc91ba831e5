namespace Common.ActivationNTServiceReference {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class ActivationNTServiceClient : System.ServiceModel.DuplexClientBase<Common.ActivationNTServiceReference.IActivationNTService>, Common.ActivationNTServiceReference.IActivationNTService {
        
        public ActivationNTServiceClient(System.ServiceModel.InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, binding, remoteAddress) {
        }
        
        public void StartActivationProcess() {
            base.Channel.StartActivationProcess();
        }
        
        public void AddReportActivatedListener(string Id) {
            base.Channel.AddReportActivatedListener(Id);
        }
        
        public void RemoveReportActivatedListener(string Id) {
            base.Channel.RemoveReportActivatedListener(Id);
        }
        
        public void ReportActivated() {
            base.Channel.ReportActivated();
        }
        
        public bool GetIsActivated() {
            return base.Channel.GetIsActivated();
        }
    }
}
