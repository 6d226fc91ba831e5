namespace ReminderSystem.Controls
{
    /// <summary>
    /// The reminder that leads to the file scan; it has the plain reminder layout.
    /// </summary>
    public class ReminderScanFiles : Reminder
    {
    }
}
