using System;
using System.Threading;
using System.Threading.Tasks;
using Alvario.Infrastructure.Activation.Enums;
using Alvario.Infrastructure.Activation.Services;
using Alvario.Infrastructure.MyComputer.FlashScanner.Services;
using Alvario.Infrastructure.TaskUtilities;
using Alvario.Modules.MyComputer.FlashScanner.Interfaces;

namespace Alvario.Modules.MyComputer.FlashScanner.Services
{
    /// <summary>
    /// Steers one scan or clean (pause, stop, cancel) and keeps the clean within the trial
    /// allowance of an unactivated copy: over the limit, the activation window is shown and the
    /// clean goes on only if the copy was activated there.
    /// </summary>
    public class FlashScannerInspector : IFlashScannerInspector
    {
        private readonly IFlashScannerModel model;
        private readonly IMyComputerActivationInspector activationInspector;
        private CancellationTokenSource cancellationTokenSource;
        private PauseTokenSource pauseTokenSource;

        public FlashScannerInspector(IFlashScannerModel model, IMyComputerActivationInspector activationInspector)
        {
            this.model = model;
            this.activationInspector = activationInspector;
            cancellationTokenSource = new CancellationTokenSource();
            pauseTokenSource = new PauseTokenSource();
        }

        public Action<ActivationInspectorCallBack> InspectorCallBack { get; set; }

        public async Task<bool> InitializeClean(long sizeCanBeCleaned, long countCanBeCleaned, Func<Task> waitingForSomething)
        {
            activationInspector.Initialize(sizeCanBeCleaned, countCanBeCleaned);
            if (activationInspector.IsActivated || !activationInspector.LimitIsOver)
            {
                return true;
            }

            await waitingForSomething();
            return await ShowActivationWindow(activationInspector.ShowActivationWindowsBefore());
        }

        public async Task<bool> ProposeCleanSomething(long sizeWillBeCleaned, long countWillBeCleaned)
        {
            if (activationInspector.IsActivated || activationInspector.UpdateStorageValue(sizeWillBeCleaned, countWillBeCleaned))
            {
                return true;
            }

            if (await ShowActivationWindow(activationInspector.ShowActivationWindowsAfter()))
            {
                return true;
            }

            Cancel();
            return false;
        }

        /// <summary>
        /// False while the run is cancelled or stopped; waits as long as it is paused.
        /// </summary>
        public async Task<bool> TokensState()
        {
            await pauseTokenSource.Token.WaitWhilePausedAsync();
            return !cancellationTokenSource.IsCancellationRequested;
        }

        public void StartScan()
        {
            Reset();
        }

        public void StartClean()
        {
            Reset();
        }

        public void FinishScan()
        {
            Resume();
        }

        public void FinishClean()
        {
            Resume();
        }

        public void Reset()
        {
            model.IsStopped = false;
            model.IsCancellationRequested = false;
            model.IsActivationLimitReached = false;
            GetNewCancellationToken();
            GetNewPauseToken();
        }

        public void Pause()
        {
            pauseTokenSource.IsPaused = true;
        }

        public void Resume()
        {
            pauseTokenSource.IsPaused = false;
        }

        public void Cancel()
        {
            model.IsCancellationRequested = true;
            cancellationTokenSource.Cancel();
            Resume();
        }

        public void Stop()
        {
            model.IsStopped = true;
            cancellationTokenSource.Cancel();
            Resume();
            InspectorCallBack?.Invoke(ActivationInspectorCallBack.StopScanOrClean);
        }

        public CancellationToken GetCancellationToken()
        {
            return cancellationTokenSource.Token;
        }

        public CancellationToken GetNewCancellationToken()
        {
            cancellationTokenSource = new CancellationTokenSource();
            return cancellationTokenSource.Token;
        }

        public PauseToken GetPauseToken()
        {
            return pauseTokenSource.Token;
        }

        public PauseToken GetNewPauseToken()
        {
            pauseTokenSource = new PauseTokenSource();
            return pauseTokenSource.Token;
        }

        /// <summary>
        /// The path display stops while the window is up; Activate tells the view model the
        /// window has closed, and it checks whether the copy is now activated.
        /// </summary>
        private async Task<bool> ShowActivationWindow(Task<ActivationState> showActivationWindow)
        {
            InspectorCallBack?.Invoke(ActivationInspectorCallBack.StopScanOrClean);
            var activationState = await showActivationWindow;
            InspectorCallBack?.Invoke(ActivationInspectorCallBack.Activate);
            return activationState == ActivationState.Active;
        }
    }
}
