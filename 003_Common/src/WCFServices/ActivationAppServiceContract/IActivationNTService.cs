using System.ServiceModel;

namespace Common.WCFServices.ActivationAppServiceContract
{
    /// <summary>
    /// The activation service as the Windows service hosts it; the same contract on the wire as
    /// the program's client, ActivationNTServiceReference.IActivationNTService.
    /// </summary>
    [ServiceContract(CallbackContract = typeof(IActivationAppService))]
    public interface IActivationNTService
    {
        [OperationContract(Action = "http://tempuri.org/IActivationNTService/StartActivationProcess", IsOneWay = true)]
        void StartActivationProcess();

        [OperationContract(Action = "http://tempuri.org/IActivationNTService/AddReportActivatedListener", IsOneWay = true)]
        void AddReportActivatedListener(string Id);

        [OperationContract(Action = "http://tempuri.org/IActivationNTService/RemoveReportActivatedListener", IsOneWay = true)]
        void RemoveReportActivatedListener(string Id);

        [OperationContract(Action = "http://tempuri.org/IActivationNTService/ReportActivated", IsOneWay = true)]
        void ReportActivated();

        [OperationContract(Action = "http://tempuri.org/IActivationNTService/GetIsActivated", ReplyAction = "http://tempuri.org/IActivationNTService/GetIsActivatedResponse")]
        bool GetIsActivated();
    }
}
