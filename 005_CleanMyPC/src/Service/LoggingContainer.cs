using Alvario.Infrastructure.Interfaces;

namespace CleanMyPC.Service
{
    public class LoggingContainer : ILoggingContainer
    {
        public LoggingContainer(ILoggingOperation operation)
        {
            LoggingOperation = operation;
        }

        public ILoggingOperation LoggingOperation { get; }
    }
}
