namespace Alvario.Modules.Uninstall.Explorer
{
    /// <summary>
    /// How a leftovers search or cleanup ended.
    /// </summary>
    public enum TaskResult
    {
        Completed,
        Canceled,
        Failed
    }
}
