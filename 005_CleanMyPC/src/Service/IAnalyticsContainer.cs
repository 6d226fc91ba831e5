using Alvario.Infrastructure.Interfaces;

namespace CleanMyPC.Service
{
    /// <summary>
    /// Hands on the analytics module's operation.
    /// </summary>
    public interface IAnalyticsContainer
    {
        IAnalyticsOperation AnalyticsOperation { get; }
    }
}
