namespace SearchHelper.ExtensionModule.Extensions
{
    /// <summary>
    /// Installed program entry, read from the uninstall list. It adds nothing to the base Extension.
    /// </summary>
    public class WindowsProgram : Extension
    {
    }
}
