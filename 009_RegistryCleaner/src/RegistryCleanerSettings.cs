/*
 * Holds the settings directory, the backup directory, the backup file name and two flags. Default
 * lazily builds one shared instance rooted at a Registry Cleaner Pro folder under the common
 * program files folder, with a Backups subfolder, and creates both folders on first access.
 * Instances made with the public constructor start with empty paths and take Default's values on
 * first read. The directory setters create the target folder before storing it.
 */
using System.IO;
using System.Windows;

namespace RegistryCleaner
{
   public class RegistryCleanerSettings
   {
      #region Singleton pattern

      private static RegistryCleanerSettings _default;

      public static string k18 = "Keep this in Build. May be useful for obfuscation alignment.";

      public RegistryCleanerSettings()
      {
      }

      public static RegistryCleanerSettings Default
      {
         get
         {
            // Only the first access builds the instance. For example, a common files folder of
            // C:\X gives C:\X\Registry Cleaner Pro and C:\X\Registry Cleaner Pro\Backups.
            if (_default == null)
            {
               string dir = string.Format(@"{0}\Registry Cleaner Pro",
                                          System.Environment.GetFolderPath(System.Environment.SpecialFolder.CommonProgramFiles));

               string backDir = string.Format(@"{0}\Backups", dir);

               if (!Directory.Exists(dir)) System.IO.Directory.CreateDirectory(dir);
               if (!Directory.Exists(backDir)) System.IO.Directory.CreateDirectory(backDir);

               // The initializer writes the fields directly, so the property setters and their
               // folder checks do not run here.
               _default = new RegistryCleanerSettings
               {
                  _registryCleanerSettingsDirectory = dir,
                  _backupDirectory = backDir,
                  _backupFile = "",
                  _needToDeleteBackupFile = true,
                  _optionsRestore = true,
               };

            }

            return _default;
         }
      }

      #endregion

      #region Data
      private string _registryCleanerSettingsDirectory;
      public string RegistryCleanerSettingsDirectory
      {
         get
         {
            // For Default itself the field is already set, so this read does not recurse.
            if (string.IsNullOrEmpty(_registryCleanerSettingsDirectory))
            {
               _registryCleanerSettingsDirectory = Default.RegistryCleanerSettingsDirectory;
            }

            return _registryCleanerSettingsDirectory;
         }
         set
         {
            // Setting the current value returns early without checking the folder.
            if (value == _registryCleanerSettingsDirectory) return;

            if (!Directory.Exists(value)) Directory.CreateDirectory(value);
            _registryCleanerSettingsDirectory = value;
         }
      }

      private string _backupDirectory;
      public string BackupDirectory
      {
         get
         {
            if (string.IsNullOrEmpty(_backupDirectory))
            {
               _backupDirectory = Default.BackupDirectory;
            }

            return _backupDirectory;
         }
         set
         {
            if (_backupDirectory == value) return;

            if (!Directory.Exists(value)) Directory.CreateDirectory(value);
            _backupDirectory = value;
         }
      }

      private string _backupFile;
      public string BackupFile
      {
         get
         {
            // The ReferenceEquals guard is needed because Default's own backup file starts empty.
            // Without it, reading Default.BackupFile would call itself without end.
            if (string.IsNullOrEmpty(_backupFile) && !ReferenceEquals(this, Default))
            {
               _backupFile = Default.BackupFile;
            }

            return _backupFile;
         }
         set
         {
            if (_backupFile == value) return;

            _backupFile = value;
         }
      }

      /// <summary>
      /// Both flags start true here and are set true again in Default.
      /// </summary>
      private bool _needToDeleteBackupFile = true;
      public bool NeedToDeleteBackupFile
      {
         get { return _needToDeleteBackupFile; }
         set { _needToDeleteBackupFile = value; }
      }

      private bool _optionsRestore = true;
      public bool OptionsRestore
      {
         get { return _optionsRestore; }
         set { _optionsRestore = value; }
      }
      #endregion
   }
}
