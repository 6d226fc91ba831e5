namespace Common
{
    /// <summary>
    /// The saved identity settings that SystemProfiler falls back on when no drive serial can be
    /// read.
    /// </summary>
    public interface ISettingsController
    {
        string VolumeSerialNumber { get; }
        string ProbeId { get; set; }
        bool InvalidNBR { get; set; }
    }
}
