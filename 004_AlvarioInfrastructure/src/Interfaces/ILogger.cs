/*
 * Logs at five levels (debug, info, warning, error and fatal), each with a message-only overload
 * and one that also takes an exception; WriteToNewFile stands apart from the levels.
 */
using System;

namespace Alvario.Infrastructure.Interfaces
{
    public interface ILogger
    {
        void WriteToNewFile();
        void LogDebug(string message);
        void LogDebug(string message, Exception exception);
        void LogError(string message);
        void LogError(string message, Exception exception);
        void LogFatal(string message);
        void LogFatal(string message, Exception exception);
        void LogInfo(string message);
        void LogInfo(string message, Exception exception);
        void LogWarning(string message);
        void LogWarning(string message, Exception exception);
    }
}
