namespace CleanMyPCService.ReminderWatchers
{
    /// <summary>
    /// A watcher that raises reminders while the service runs.
    /// </summary>
    public interface IWatcher
    {
        void Start();

        void Stop();
    }
}
