namespace ReminderSystem.Reminders
{
    /// <summary>
    /// The kinds of reminder; each has its own settings entry and at most one is on screen at a
    /// time.
    /// </summary>
    public enum ReminderType
    {
        Unknown,
        RegularClean,
        KILL_RecycleBin,
        PerfomanceNotActive,
        WeeklyOptimize,
        AdGuardAppeared,
        Memory,
        PerformanceIssue,
        OptimizationSuggestion,
        BackUp
    }
}
