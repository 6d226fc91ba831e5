namespace Alvario.Common.Controls.SmoothProgress.Control
{
    using System;
    using System.Threading.Tasks;

    /// <summary>
    /// Drives a progress bar so that it moves smoothly between the uneven readings of a long run.
    /// </summary>
    public interface ISmoothProgressAdapter
    {
        Task Set();

        Task UpdateProgressValue(double value);

        /// <summary>
        /// Gives a wait that ends once the bar has caught up with the last reading.
        /// </summary>
        Func<Task> WaitingForRealProgress();

        Task Done(bool isInterrupted);
    }
}
