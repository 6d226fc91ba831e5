namespace Alvario.Modules.Logging.Loggers
{
    /// <summary>
    /// Logs/LoggersRs.log: the reminder program's log.
    /// </summary>
    public class LoggersRs : LoggerBase<LoggersRs>
    {
    }
}
