/*
 * Subscribes once to an ignore list's migration error event. On the first error it queues the
 * error message on the dispatcher for the main shell view.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using Alvario.Common.DispatherUtilities;
using Alvario.Infrastructure;
using Alvario.Modules.MyComputer.Core.IgnoreList;
using MessageTypes = Alvario.Infrastructure.MessageManager.MessageTypes;

namespace CleanMyPC.Common.Watchers
{
    public class IgnoreListMigrationErrorWatcher : IIgnoreListMigrationErrorWatcher
    {
        private readonly object attachingLock;

        private bool isAttached;

        public IgnoreListMigrationErrorWatcher()
        {
            attachingLock = new object();
        }

        public void AttachIgnoreListErrorWatching(IScannerIgnoreListController ignoreList)
        {
            lock (attachingLock)
            {
                // The flag is never reset, so later calls are ignored even when they pass a
                // different controller.
                if (isAttached)
                    return;

                // The handler is declared first as null so the lambda can refer to itself and
                // unsubscribe.
                EventHandler handler = null;
                handler = (sender, e) =>
                {
                    NotifyMigrationErrorOccurred();

                    // Unsubscribing after the first error means the message is shown at most once
                    // per controller.
                    ignoreList.MigrationErrorOccurred -= handler;
                };
                ignoreList.MigrationErrorOccurred += handler;

                isAttached = true;
            }
        }

        private void NotifyMigrationErrorOccurred()
        {
            // BeginInvoke queues the message to run on the dispatcher instead of showing it on the
            // thread that raised the event.
            DispatcherHelper.BeginInvoke(
                    DispatcherPriority.Normal,
                    () =>
                    {
                        MessageManager.ShowMessage(MessageTypes.IgnoreListMigrationError, MainWindowHelper.Current.MainShellView);
                    },
                    true);
        }
    }
}
