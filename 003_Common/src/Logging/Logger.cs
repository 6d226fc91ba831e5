/*
 * Defines log verbosity levels and a logger interface.
 */
namespace Common.Logging
{
    /// <summary>
    /// Byte-backed; higher values mean more detail, and Disabled is zero.
    /// </summary>
    public enum LogMessageLevel : byte
    {
        Disabled = 0,
        Critical = 1,
        Normal = 2,
        Detailed = 3,
        Full = 4
    }

    public interface ILogger
    {
        void Log(string message);

        void Log(string message, LogMessageLevel level);
    }
}
