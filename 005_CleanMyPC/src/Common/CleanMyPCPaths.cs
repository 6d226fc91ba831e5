using System.IO;

namespace CleanMyPC.Common
{
    /// <summary>
    /// Where the programs find their language files and what the installer recorded.
    /// </summary>
    public static class CleanMyPCPaths
    {
        /// <summary>
        /// The language files' folder, beside the program (the current folder once it starts).
        /// </summary>
        public const string sandrafolder = @"Languages\";

        /// <summary>
        /// The program's key under HKEY_LOCAL_MACHINE.
        /// </summary>
        public const string alvarioRunnPath = @"SOFTWARE\SelbeTo\CleanMyPC";

        /// <summary>
        /// The language's file in sandrafolder, or en-US's, the one always shipped, when that
        /// language has none.
        /// </summary>
        public static string LanguageFile(string language)
        {
            return File.Exists(sandrafolder + language + ".xml") ? language + ".xml" : "en-US.xml";
        }
    }
}
