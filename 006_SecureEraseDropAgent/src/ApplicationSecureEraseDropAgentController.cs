using Alvario.Infrastructure.Interfaces;

namespace SecureEraseDropAgent
{
    /// <summary>
    /// Receives the debug-mode, analytics and logging operations by injection and starts them:
    /// each is set up, then run.
    /// </summary>
    public class ApplicationSecureEraseDropAgentController : IController
    {
        private readonly IAnalyticsOperation analyticsOperation;
        private readonly IDebugModeOperation debugModeOperation;
        private readonly ILoggingOperation loggingOperation;

        public ApplicationSecureEraseDropAgentController(IAnalyticsOperation analyticsOperation, IDebugModeOperation debugModeOperation, ILoggingOperation loggingOperation)
        {
            this.analyticsOperation = analyticsOperation;
            this.debugModeOperation = debugModeOperation;
            this.loggingOperation = loggingOperation;
        }

        public void Initialize()
        {
            analyticsOperation.Initialize();
            loggingOperation.Initialize();
            debugModeOperation.Initialize();
        }

        public void Run()
        {
            loggingOperation.Run();
            analyticsOperation.Run();
            debugModeOperation.Run();
        }
    }
}
