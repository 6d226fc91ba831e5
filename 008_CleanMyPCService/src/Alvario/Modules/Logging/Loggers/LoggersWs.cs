namespace Alvario.Modules.Logging.Loggers
{
    /// <summary>
    /// Logs/LoggersWs.log: the service's log.
    /// </summary>
    public class LoggersWs : LoggerBase<LoggersWs>
    {
    }
}
