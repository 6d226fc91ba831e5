using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;

namespace ReminderSystem.Reminders
{
    /// <summary>
    /// The reminder settings the main program, the service and the reminder program share, kept in
    /// ReminderSettings.xml beside the main program's settings. Every type has an entry: one the
    /// file lacks is shown. An unreadable file counts as absent.
    /// </summary>
    public class ReminderSettings
    {
        public const string FileName = "ReminderSettings.xml";

        private static readonly object currentLock = new object();
        private static ReminderSettings current;

        public static string PathToSaveDir { get; set; } =
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "SelbeTo", "CleanMyPC");

        public static ReminderSettings Current
        {
            get
            {
                lock (currentLock)
                    return current ?? (current = Load());
            }
        }

        public List<ReminderSettingsForType> TypedSettings { get; set; } = new List<ReminderSettingsForType>();

        /// <summary>
        /// Drops what was read, so the next Current reads the file again.
        /// </summary>
        public static void ReloadCurrent()
        {
            lock (currentLock)
                current = null;
        }

        public ReminderSettingsForType GetSettingsForType(ReminderType type)
        {
            lock (TypedSettings)
            {
                ReminderSettingsForType settings = TypedSettings.FirstOrDefault(item => item.CurrentType == type);
                if (settings == null)
                    TypedSettings.Add(settings = new ReminderSettingsForType { CurrentType = type });
                return settings;
            }
        }

        /// <summary>
        /// Reads the types' settings again from the file.
        /// </summary>
        public void Invalidate()
        {
            TypedSettings = Load().TypedSettings;
        }

        public bool Save()
        {
            Directory.CreateDirectory(PathToSaveDir);
            using (FileStream stream = File.Create(Path.Combine(PathToSaveDir, FileName)))
                new XmlSerializer(typeof(ReminderSettings)).Serialize(stream, this);
            return true;
        }

        internal static ReminderSettings Load()
        {
            ReminderSettings settings;
            try
            {
                using (FileStream stream = File.OpenRead(Path.Combine(PathToSaveDir, FileName)))
                    settings = (ReminderSettings)new XmlSerializer(typeof(ReminderSettings)).Deserialize(stream);
            }
            catch (Exception)
            {
                settings = new ReminderSettings();
            }

            foreach (ReminderType type in Enum.GetValues(typeof(ReminderType)))
                settings.GetSettingsForType(type);
            return settings;
        }
    }
}
