namespace Alvario.Common.DevMate
{
    /// <summary>
    /// What reading a trial counter from the activation framework's storage gave: the value, if the
    /// read succeeded.
    /// </summary>
    public class StorageResult
    {
        public bool IsSuccessful { get; set; }

        public long CurrentValue { get; set; }
    }
}
