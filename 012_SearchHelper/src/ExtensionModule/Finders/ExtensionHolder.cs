using System.Diagnostics;
using Common;

namespace SearchHelper.ExtensionModule.Finders
{
    /// <summary>
    /// A program, mostly a browser, that holds its add-ons open while it runs; its processes are
    /// found by ProcessName.
    /// </summary>
    public class ExtensionHolder
    {
        public string Name { get; set; }

        public string ProcessName { get; set; }

        public string InstallLocation { get; set; }

        /// <summary>
        /// The list entry of the holder's add-ons, set by the list that cleans them.
        /// </summary>
        public ResultInfo AssosiatedInfo { get; set; }

        /// <summary>
        /// The object that counts what the clean frees, set by the list that cleans them.
        /// </summary>
        public object AssosiatedCleanContoller { get; set; }

        public bool IsRunning()
        {
            return !string.IsNullOrEmpty(ProcessName) && Process.GetProcessesByName(ProcessName).Length > 0;
        }

        /// <summary>
        /// The name shown where holders are listed.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
