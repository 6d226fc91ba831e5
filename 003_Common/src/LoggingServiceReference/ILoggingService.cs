namespace Common.LoggingServiceReference
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="LoggingServiceReference.ILoggingService")]
    public interface ILoggingService
    {
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILoggingService/SendMassegeInPostData", IsOneWay=true)]
        void SendMassegeInPostData(string url, string postData);

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILoggingService/Log", IsOneWay=true)]
        void Log(string postData);
    }
}
