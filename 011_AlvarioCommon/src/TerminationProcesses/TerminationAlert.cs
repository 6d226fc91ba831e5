namespace Alvario.Common.TerminationProcesses
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows.Threading;
    using Alvario.Infrastructure.Base;
    using Alvario.Infrastructure.Interfaces;
    using Alvario.Infrastructure.TerminationProcesses;
    using Alvario.Infrastructure.TerminationProcesses.Enums;
    using Alvario.Infrastructure.TerminationProcesses.MetaData.Interface;
    using Alvario.Infrastructure.TerminationProcesses.View;

    /// <summary>
    /// Before a cleanup, asks the user to close the programs whose files it cleans. When none of
    /// them runs, no alert is shown. Otherwise the alert lists them and the cleanup waits until they
    /// are all closed, or until the user force-quits them, skips them (their holders are left out of
    /// the cleanup) or closes the alert (the cleanup is cancelled).
    /// </summary>
    public class TerminationAlert
    {
        private readonly ITerminationAlertView alertView;
        private readonly IList<IProcessesBundleKeeper> processesBundleKeepers;
        private readonly IUserSettings userSettings;

        public TerminationAlert(ITerminationAlertView alertView, IList<IProcessesBundleKeeper> processesBundleKeepers,
            IUserSettings userSettings)
        {
            this.alertView = alertView;
            this.processesBundleKeepers = processesBundleKeepers;
            this.userSettings = userSettings;
        }

        public async Task<TerminationAlertResult> WaitingForAllProcessesTermination()
        {
            List<IProcessesBundleKeeper> running = processesBundleKeepers.Where(keeper => keeper.IsProcessesRunning()).ToList();
            if (running.Count == 0)
            {
                // The view is closed unshown: a window left open, even unseen, keeps the program
                // running after its main window closes. Callers that expect no alert pass none.
                if (alertView != null)
                {
                    OnView(alertView.Close);
                }
                return Result(TerminationAlertState.QuitAllBySelf);
            }

            var choice = new TaskCompletionSource<TerminationAlertState>(TaskCreationOptions.RunContinuationsAsynchronously);
            var viewModel = new TerminationAlertViewModel(running)
            {
                CloseCommand = new CommandModel(_ => choice.TrySetResult(TerminationAlertState.Cancel)),
                ForceQuitAllCommand = new CommandModel(_ => choice.TrySetResult(TerminationAlertState.ForceQuitAll)),
                SkipAllCommand = new CommandModel(_ => choice.TrySetResult(TerminationAlertState.SkipAll))
            };

            OnView(() =>
            {
                alertView.DataContext = viewModel;
                alertView.Show();
            });
            userSettings.LastTimeTerminationAlertWasShownDate = DateTime.Now;
            userSettings.Save();

            using (var waiting = new CancellationTokenSource())
            {
                Task allClosed = Task.WhenAll(running.Select(keeper => keeper.Wait(waiting.Token)));
                Task finished = await Task.WhenAny(allClosed, choice.Task).ConfigureAwait(false);
                waiting.Cancel();

                TerminationAlertState state = finished == choice.Task ? choice.Task.Result : TerminationAlertState.QuitAllBySelf;
                if (state == TerminationAlertState.ForceQuitAll)
                {
                    await Task.WhenAll(running.Select(keeper => keeper.ForceQuit())).ConfigureAwait(false);
                }
                else if (state == TerminationAlertState.SkipAll)
                {
                    await Task.WhenAll(running.Where(keeper => keeper.IsProcessesRunning()).Select(keeper => keeper.Skip())).ConfigureAwait(false);
                }

                OnView(alertView.Close);
                return Result(state);
            }
        }

        private TerminationAlertResult Result(TerminationAlertState state)
        {
            return new TerminationAlertResult(state,
                processesBundleKeepers.Where(keeper => keeper.IsSkip).SelectMany(keeper => keeper.Items).ToList());
        }

        private void OnView(Action action)
        {
            if (alertView.Dispatcher == null || alertView.Dispatcher.CheckAccess())
            {
                action();
            }
            else
            {
                alertView.Dispatcher.Invoke(DispatcherPriority.Send, action);
            }
        }
    }
}
