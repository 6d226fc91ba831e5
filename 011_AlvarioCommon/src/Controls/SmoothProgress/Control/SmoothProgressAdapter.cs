namespace Alvario.Common.Controls.SmoothProgress.Control
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using Alvario.Infrastructure.Interfaces;

    /// <summary>
    /// Shows a run's progress (0 to 100) on a progress content within [startValue, lastValue]: the
    /// bar starts at startValue, follows the readings one percent per stepMilliseconds, and only
    /// Done takes it past lastValue to the end.
    /// </summary>
    public class SmoothProgressAdapter : ISmoothProgressAdapter
    {
        private readonly IProgressContent progressContent;
        private readonly double startValue;
        private readonly int stepMilliseconds;
        private readonly double lastValue;
        private readonly bool isIndeterminate;
        private readonly object sync = new object();

        private double shownValue;
        private double targetValue;
        private TaskCompletionSource<bool> caughtUp = NewCaughtUp(true);
        private CancellationTokenSource run;

        public SmoothProgressAdapter(IProgressContent progressContent, double startValue, int stepMilliseconds, double lastValue,
            bool isIndeterminate)
        {
            this.progressContent = progressContent;
            this.startValue = startValue;
            this.stepMilliseconds = stepMilliseconds;
            this.lastValue = lastValue;
            this.isIndeterminate = isIndeterminate;
        }

        public async Task Set()
        {
            CancellationTokenSource newRun = new CancellationTokenSource();
            lock (sync)
            {
                run?.Cancel();
                run = newRun;
                shownValue = startValue;
                targetValue = startValue;
                caughtUp.TrySetResult(true);
                caughtUp = NewCaughtUp(true);
            }

            progressContent.IsIndeterminate = isIndeterminate;
            await progressContent.Set();
            progressContent.UpdateProgressValue(startValue);
            _ = Follow(newRun.Token);
        }

        /// <summary>
        /// Takes a reading; a reading below the last one does not move the bar back.
        /// </summary>
        public Task UpdateProgressValue(double value)
        {
            double target = startValue + (Math.Max(0, Math.Min(100, value)) * (lastValue - startValue) / 100);
            lock (sync)
            {
                if (target > targetValue)
                {
                    targetValue = target;
                    if (caughtUp.Task.IsCompleted)
                    {
                        caughtUp = NewCaughtUp(false);
                    }
                }

                return caughtUp.Task;
            }
        }

        public Func<Task> WaitingForRealProgress()
        {
            return () =>
            {
                lock (sync)
                {
                    return caughtUp.Task;
                }
            };
        }

        /// <summary>
        /// Ends the run: the bar runs up to the end, or jumps there when the run was interrupted.
        /// </summary>
        public async Task Done(bool isInterrupted)
        {
            Task caughtUpTask = null;
            lock (sync)
            {
                if (!isInterrupted && run != null)
                {
                    targetValue = 100;
                    if (caughtUp.Task.IsCompleted)
                    {
                        caughtUp = NewCaughtUp(shownValue >= targetValue);
                    }

                    caughtUpTask = caughtUp.Task;
                }
            }

            if (caughtUpTask != null)
            {
                await caughtUpTask.ConfigureAwait(false);
            }

            lock (sync)
            {
                run?.Cancel();
                run = null;
                shownValue = targetValue = 100;
                caughtUp.TrySetResult(true);
            }

            await progressContent.Done();
        }

        private async Task Follow(CancellationToken token)
        {
            while (!token.IsCancellationRequested)
            {
                double? value = null;
                lock (sync)
                {
                    if (shownValue < targetValue)
                    {
                        shownValue = Math.Min(targetValue, shownValue + 1);
                        value = shownValue;
                        if (shownValue >= targetValue)
                        {
                            caughtUp.TrySetResult(true);
                        }
                    }
                }

                if (value.HasValue)
                {
                    progressContent.UpdateProgressValue(value.Value);
                }

                try
                {
                    await Task.Delay(stepMilliseconds, token).ConfigureAwait(false);
                }
                catch (TaskCanceledException)
                {
                    return;
                }
            }
        }

        private static TaskCompletionSource<bool> NewCaughtUp(bool done)
        {
            var source = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            if (done)
            {
                source.SetResult(true);
            }

            return source;
        }
    }
}
