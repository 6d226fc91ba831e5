/*
 * Coordinates three injected operations (analytics, logging and debug mode) through two phases:
 * Initialize prepares each one, then Run starts each one. The order differs between phases:
 * analytics is initialized before logging, but logging runs before analytics, and debug mode comes
 * last in both.
 */
using Alvario.Infrastructure.Interfaces;
using Unity;

namespace ReminderSystem
{
    public class ApplicationReminderController : IController
    {
        #region Fields

        readonly IAnalyticsOperation analyticsOperation;
        readonly IUnityContainer container;
        readonly IDebugModeOperation debugModeOperation;
        readonly ILoggingOperation loggingOperation;
        #endregion
        #region Constructors

        public ApplicationReminderController(IUnityContainer container, IAnalyticsOperation analyticsOperation, IDebugModeOperation debugModeOperation, ILoggingOperation loggingOperation)
        {
            this.container            = container;
            this.debugModeOperation   = debugModeOperation;
            this.loggingOperation     = loggingOperation;
            this.analyticsOperation   = analyticsOperation;
        }
        #endregion
        #region Methods

        /// <summary>
        /// This method only forwards the call and keeps no state of its own, so calling it twice
        /// initializes each operation twice.
        /// </summary>
        public void Initialize ()
        {
            analyticsOperation.Initialize();
            loggingOperation.Initialize();
            debugModeOperation.Initialize();

        }
        
        public void Run ()
        {
            loggingOperation.Run();
            analyticsOperation.Run();
            debugModeOperation.Run();
        }
        #endregion
    }
}
