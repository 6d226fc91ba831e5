/*
 * Adds event sending and an activation check to the Initialize and Run pair of IController.
 */
using Alvario.Infrastructure.Interfaces.AnalyticsEvents;

namespace Alvario.Infrastructure.Interfaces
{
    public interface IAnalyticsOperation : IController
    {
        void SendAnalytics(IAnalyticsEvent eventAnalytic);
        bool CheckActivation();
    }
}
