using System;

namespace Alvario.Infrastructure.GoogleAnalytics
{
    /// <summary>
    /// Tells that the logging of analytics events was switched on or off.
    /// </summary>
    public class GALogEventArgs : EventArgs
    {
        public GALogEventArgs(bool isEnabled)
        {
            IsEnabled = isEnabled;
        }

        public bool IsEnabled { get; }
    }
}
