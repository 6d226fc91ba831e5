namespace Common.MouseHotZoneServiceReference {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="MouseHotZoneServiceReference.IMouseHotZoneService", CallbackContract=typeof(IMouseHotZoneServiceCallback))]
    public interface IMouseHotZoneService {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMouseHotZoneService/RegisterHotZoneListener", IsOneWay=true)]
        void RegisterHotZoneListener(string clientId, int x, int y, int width, int height);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMouseHotZoneService/UnregisterHotZoneListener", IsOneWay=true)]
        void UnregisterHotZoneListener(string clientId);
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public interface IMouseHotZoneServiceCallback {
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMouseHotZoneService/MouseEnterHotZone", IsOneWay=true)]
        void MouseEnterHotZone(bool leftButtonDown);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/IMouseHotZoneService/MouseLeaveHotZone", IsOneWay=true)]
        void MouseLeaveHotZone(bool leftButtonDown);
    }
}
