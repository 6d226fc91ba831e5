namespace CleanMyPC.ViewModel.HelpControls
{
    /// <summary>
    /// The program's big icon, shown by the update window that the preferences open.
    /// </summary>
    internal static class ComponentsInformation
    {
        public static string BigIconFilepath => "pack://application:,,,/CleanMyPC;component/" + App.IconFile;
    }
}
