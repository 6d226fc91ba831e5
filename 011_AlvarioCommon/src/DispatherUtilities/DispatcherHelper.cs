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
        /// Queues the action at the given priority. With sendSyncronized, a call made on the
        /// dispatcher's own thread runs the action at once instead of queueing it.
        /// </summary>
        public static void BeginInvoke(DispatcherPriority priority, Action action, bool sendSyncronized = false)
        {
            Dispatcher dispatcher = GetDispatcher();
            if (dispatcher == null || (sendSyncronized && dispatcher.CheckAccess()))
            {
                action();
                return;
            }

            dispatcher.BeginInvoke(action, priority);
        }

        /// <summary>
        /// Runs the action on the dispatcher and waits for it; on the dispatcher's own thread it
        /// runs at once.
        /// </summary>
        public static void Invoke(DispatcherPriority priority, Action action, bool sendSyncronized = false)
        {
            Dispatcher dispatcher = GetDispatcher();
            if (dispatcher == null || dispatcher.CheckAccess())
            {
                action();
                return;
            }

            dispatcher.Invoke(action, priority);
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
