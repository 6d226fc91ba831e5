using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace Alvario.Modules.Autorun.DeletedBackup
{
    /// <summary>
    /// Keeps what the startup manager deleted: each entry's program, place, name and command are
    /// added to an XML file, from which a deleted entry can be put back by hand.
    /// </summary>
    public sealed class DeletedStartupElementsBackupFile
    {
        /// <summary>
        /// Uses the program's Autorun.xml, the path its settings hold as PathToXmlAutorun.
        /// </summary>
        public DeletedStartupElementsBackupFile()
            : this(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\SelbeTo\CleanMyPC\Autorun.xml")
        {
        }

        public DeletedStartupElementsBackupFile(string filePath)
        {
            FilePath = filePath;
        }

        public string FilePath { get; }

        public void BackupDeletedItems(IEnumerable<StartupGroupedElement> items)
        {
            XElement root = File.Exists(FilePath) ? XElement.Load(FilePath) : new XElement("DeletedStartupElements");
            string deleted = DateTime.Now.ToString("s", CultureInfo.InvariantCulture);
            foreach (StartupGroupedElement item in items)
            {
                foreach (StartupElement element in item.Elements)
                {
                    root.Add(new XElement("Element",
                        new XAttribute("Deleted", deleted),
                        new XAttribute("Program", item.FilePath),
                        new XAttribute("Location", element.FullLocation),
                        new XAttribute("IsEnabled", element.IsEnabled),
                        new XAttribute("Name", element.Name),
                        new XAttribute("Command", element.Command)));
                }
            }

            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            root.Save(FilePath);
        }
    }
}
