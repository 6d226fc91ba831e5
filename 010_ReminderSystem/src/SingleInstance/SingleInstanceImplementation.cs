namespace ReminderSystem.SingleInstance
{
    /// <summary>
    /// How a new process finds the running one. ManiacMode asks every process of the same
    /// executable over its own endpoint, keyed by process id.
    /// </summary>
    public enum SingleInstanceImplementation
    {
        ManiacMode
    }
}
