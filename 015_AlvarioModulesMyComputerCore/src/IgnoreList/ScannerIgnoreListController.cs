using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Unity;

namespace Alvario.Modules.MyComputer.Core.IgnoreList
{
    /// <summary>
    /// Keeps the ignore list in a text file, one item a line, read in on first use. Items are
    /// compared without regard to case, as Windows paths are.
    /// </summary>
    public class ScannerIgnoreListController : IScannerIgnoreListController
    {
        private readonly object itemsLock = new object();
        private readonly string filePath;
        private HashSet<string> items;

        [InjectionConstructor]
        public ScannerIgnoreListController()
            : this(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\SelbeTo\CleanMyPC\ignorelist.txt")
        {
        }

        public ScannerIgnoreListController(string filePath)
        {
            this.filePath = filePath;
        }

        public event EventHandler MigrationErrorOccurred;

        public void Add(string item)
        {
            lock (itemsLock)
            {
                if (GetItems().Add(item))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                    File.WriteAllLines(filePath, items);
                }
            }
        }

        public void Remove(string item)
        {
            lock (itemsLock)
            {
                if (GetItems().Remove(item))
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                    File.WriteAllLines(filePath, items);
                }
            }
        }

        public bool IsIgnored(string item)
        {
            lock (itemsLock)
            {
                return GetItems().Contains(item);
            }
        }

        public IReadOnlyCollection<string> Items
        {
            get
            {
                lock (itemsLock)
                {
                    return GetItems().ToList();
                }
            }
        }

        private HashSet<string> GetItems()
        {
            if (items != null)
            {
                return items;
            }

            items = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            try
            {
                if (File.Exists(filePath))
                {
                    items.UnionWith(File.ReadAllLines(filePath));
                }
            }
            catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException)
            {
                MigrationErrorOccurred?.Invoke(this, EventArgs.Empty);
            }
            return items;
        }
    }
}
