namespace Common
{
    /// <summary>
    /// The virtual machine the system runs in; None sorts below every virtual machine.
    /// </summary>
    public enum SystemVirtualizationType
    {
        None,
        MicrosoftVirtualPC,
        Parallels,
        VMWare,
        VirtualBox
    }
}
