using System.ServiceModel;

namespace Common.WCFServices.ActivationAppServiceContract
{
    /// <summary>
    /// What the activation service calls back on each program that listens to it.
    /// </summary>
    public interface IActivationAppService
    {
        [OperationContract(Action = "http://tempuri.org/IActivationNTService/OnActivated", IsOneWay = true)]
        void OnActivated();
    }
}
