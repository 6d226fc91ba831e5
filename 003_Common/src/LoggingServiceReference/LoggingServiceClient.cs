namespace Common.LoggingServiceReference {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class LoggingServiceClient : System.ServiceModel.ClientBase<Common.LoggingServiceReference.ILoggingService>, Common.LoggingServiceReference.ILoggingService {
        
        public LoggingServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public void SendMassegeInPostData(string url, string postData) {
            base.Channel.SendMassegeInPostData(url, postData);
        }
        
        public void Log(string postData) {
            base.Channel.Log(postData);
        }
    }
}
