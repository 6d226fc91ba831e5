namespace Common.MouseHotZoneServiceReference {
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class MouseHotZoneServiceClient : System.ServiceModel.DuplexClientBase<Common.MouseHotZoneServiceReference.IMouseHotZoneService>, Common.MouseHotZoneServiceReference.IMouseHotZoneService {
        
        public MouseHotZoneServiceClient(System.ServiceModel.InstanceContext callbackInstance, System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(callbackInstance, binding, remoteAddress) {
        }
        
        public void RegisterHotZoneListener(string clientId, int x, int y, int width, int height) {
            base.Channel.RegisterHotZoneListener(clientId, x, y, width, height);
        }
        
        public void UnregisterHotZoneListener(string clientId) {
            base.Channel.UnregisterHotZoneListener(clientId);
        }
    }
}
