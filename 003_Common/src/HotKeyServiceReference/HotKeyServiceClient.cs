namespace Common.HotKeyServiceReference {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class HotKeyServiceClient : System.ServiceModel.DuplexClientBase<Common.HotKeyServiceReference.IHotKeyService>, Common.HotKeyServiceReference.IHotKeyService {
        
        public HotKeyServiceClient(System.ServiceModel.InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, binding, remoteAddress) {
        }
        
        public void RegisterHotKeyListener(string clientId, System.Windows.Input.Key[][] hotKey) {
            base.Channel.RegisterHotKeyListener(clientId, hotKey);
        }
        
        public void UnregisterHotKeyListener(string clientId) {
            base.Channel.UnregisterHotKeyListener(clientId);
        }
    }
}
