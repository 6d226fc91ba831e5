using System;
using System.IO;
using Alvario.Common.Helper.ShellLink;
using Microsoft.Win32;

namespace Alvario.Modules.Autorun
{
    /// <summary>
    /// One startup entry: a value under a Run or RunOnce key, or a file in a startup folder.
    /// A disabled entry is kept beside its place, in the key's or the folder's
    /// <see cref="DisabledName"/> subkey or subfolder, so enabling it puts it back as it was.
    /// </summary>
    public sealed class StartupElement
    {
        internal const string DisabledName = "AutorunsDisabled";

        /// <summary>
        /// A startup-folder file is given with a null hive, the folder as location and no command.
        /// </summary>
        internal StartupElement(RegistryKey hive, string location, string name, string command, bool isEnabled, bool canChange)
        {
            Hive = hive;
            Location = location;
            Name = name;
            IsEnabled = isEnabled;
            CanChange = canChange;
            if (hive == null)
            {
                Command = Path.Combine(location, name);
                FilePath = GetFileTarget(Path.Combine(GetPlace(isEnabled), name)) ?? Command;
            }
            else
            {
                Command = command;
                FilePath = GetCommandFile(command);
            }
        }

        /// <summary>
        /// Root key, in its registry view, of a registry entry; null for a startup-folder file.
        /// </summary>
        internal RegistryKey Hive { get; }

        /// <summary>
        /// Path of the Run key under <see cref="Hive"/>, or the startup folder.
        /// </summary>
        internal string Location { get; }

        /// <summary>
        /// Value name, or file name with its extension.
        /// </summary>
        internal string Name { get; }

        /// <summary>
        /// Command line of a registry entry, or the path a startup-folder file starts from.
        /// </summary>
        internal string Command { get; }

        /// <summary>
        /// The program the entry starts.
        /// </summary>
        internal string FilePath { get; }

        internal bool IsEnabled { get; set; }

        /// <summary>
        /// False when the entry's key could not be opened for writing.
        /// </summary>
        internal bool CanChange { get; }

        internal string DisplayName => Hive == null ? Path.GetFileNameWithoutExtension(Name) : Name;

        internal string FullLocation => Hive == null
            ? Location
            : Hive.Name + @"\" + Location + (Hive.View == RegistryView.Registry32 ? " (32-bit)" : string.Empty);

        /// <summary>
        /// Key path or folder that holds the entry in the given state.
        /// </summary>
        internal string GetPlace(bool enabled)
        {
            if (enabled)
            {
                return Location;
            }

            return Hive == null ? Path.Combine(Location, DisabledName) : Location + @"\" + DisabledName;
        }

        /// <summary>
        /// The program file of a command line: the quoted part, else the text up to ".exe", else
        /// up to the first space.
        /// </summary>
        private static string GetCommandFile(string command)
        {
            string text = Environment.ExpandEnvironmentVariables(command).Trim();
            if (text.StartsWith("\"", StringComparison.Ordinal))
            {
                int end = text.IndexOf('"', 1);
                return end > 0 ? text.Substring(1, end - 1) : text.Trim('"');
            }

            int exe = text.IndexOf(".exe", StringComparison.OrdinalIgnoreCase);
            if (exe >= 0)
            {
                return text.Substring(0, exe + 4);
            }

            int space = text.IndexOf(' ');
            return space > 0 ? text.Substring(0, space) : text;
        }

        /// <summary>
        /// The target of a shortcut; null when the file is no shortcut or cannot be read.
        /// </summary>
        private static string GetFileTarget(string file)
        {
            if (string.Equals(Path.GetExtension(file), ".lnk", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    string target = ShellLinkHelper.ResolveShortcut(file);
                    if (!string.IsNullOrEmpty(target))
                    {
                        return target;
                    }
                }
                catch (Exception)
                {
                }
            }

            return null;
        }
    }
}
