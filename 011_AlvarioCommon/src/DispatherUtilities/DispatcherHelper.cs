namespace Alvario.Common.DispatherUtilities
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Windows.Threading;

    /// <summary>
    /// Runs actions on the application's dispatcher. Where there is no WPF application (a library
    /// use, a test under Mono) the action runs on the calling thread.
    /// </summary>
    public static class DispatcherHelper
    {
        /// <summary>
        /// Queues the action at the given priority. With waitFinish (or sendSyncronized) the call
        /// returns only once the action has run, as Invoke does.
        /// </summary>
        public static void BeginInvoke(DispatcherPriority priority, Action action, bool waitFinish = false, bool sendSyncronized = false)
        {
            if (waitFinish || sendSyncronized)
            {
                Invoke(priority, action);
                return;
            }

            Dispatcher dispatcher = GetDispatcher();
            if (dispatcher == null)
            {
                action();
                return;
            }

            dispatcher.BeginInvoke(priority, action);
        }

        /// <summary>
        /// Runs the action on the dispatcher, after what is queued at a higher or the same
        /// priority, and returns once it has run. Invoke always waits, so waitFinish changes nothing.
        /// </summary>
        public static void Invoke(DispatcherPriority priority, Action action, bool waitFinish = true)
        {
            Dispatcher dispatcher = GetDispatcher();
            if (dispatcher == null)
            {
                action();
                return;
            }

            dispatcher.Invoke(priority, action);
        }

        private static Dispatcher GetDispatcher()
        {
            try
            {
                return GetApplicationDispatcher();
            }
            catch (Exception)
            {
                // PresentationFramework is absent (Mono): there is no application.
                return null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Dispatcher GetApplicationDispatcher()
        {
            return System.Windows.Application.Current?.Dispatcher;
        }
    }
}
