using Alvario.Infrastructure.Interfaces;

namespace CleanMyPC.Service
{
    /// <summary>
    /// Hands on the logging module's operation.
    /// </summary>
    public interface ILoggingContainer
    {
        ILoggingOperation LoggingOperation { get; }
    }
}
