namespace Alvario.Modules.Logging.Loggers
{
    /// <summary>
    /// Logs/LoggerCmpc.log: the main program's log.
    /// </summary>
    public class LoggerCmpc : LoggerBase<LoggerCmpc>
    {
    }
}
