using Alvario.Infrastructure.Interfaces;

namespace CleanMyPC.Service
{
    public class AnalyticsContainer : IAnalyticsContainer
    {
        public AnalyticsContainer(IAnalyticsOperation operation)
        {
            AnalyticsOperation = operation;
        }

        public IAnalyticsOperation AnalyticsOperation { get; }
    }
}
