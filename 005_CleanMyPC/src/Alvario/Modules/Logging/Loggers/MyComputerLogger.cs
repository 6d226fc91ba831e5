namespace Alvario.Modules.Logging.Loggers
{
    /// <summary>
    /// Logs/MyComputerLogger.log: the My Computer scan and clean log.
    /// </summary>
    public class MyComputerLogger : LoggerBase<MyComputerLogger>
    {
    }
}
