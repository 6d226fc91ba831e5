namespace CleanMyPC.Common
{
    /// <summary>
    /// A language as the settings list it: its culture name, the name shown, and whether it is
    /// checked and one of the system's own.
    /// </summary>
    public class LocaleViewModel
    {
        public string Name { get; set; }

        public string DisplayName { get; set; }

        public bool IsChecked { get; set; }

        public bool IsSystemLang { get; set; }
    }
}
