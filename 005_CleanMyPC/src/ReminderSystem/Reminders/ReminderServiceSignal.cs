namespace ReminderSystem.Reminders
{
    /// <summary>
    /// The custom commands the reminder service takes (service custom commands run from 128 to 255).
    /// </summary>
    public enum ReminderServiceSignal
    {
        PreferncesChanged = 128
    }
}
