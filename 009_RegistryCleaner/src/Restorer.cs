using System;
using System.Collections.Generic;

namespace RegistryCleaner
{
   using System.IO;
   using System.Xml.Serialization;
   using Common;
   using Microsoft.Win32;

   public class Restorer
   {
      /// <summary>
      /// Master RegistryScanner
      /// </summary>
      private readonly RegistryScannerMasterClass RegScannerMasterClass;

      public Restorer(RegistryScannerMasterClass regScannerMasterClass)
      {
         RegScannerMasterClass = regScannerMasterClass;
      }

      /// <summary>
      /// Restores the named backup and every later one, newest first, so older states are written
      /// last. Does nothing if the name is not in the backup folder.
      /// </summary>
      public void Restore(string backupFileName)
      {
         var di = new DirectoryInfo(RegistryCleanerSettings.Default.BackupDirectory);
         List<FileInfo> files = new List<FileInfo>(di.GetFiles());

         if (!files.Exists(x => x.Name == backupFileName))
         {
            return;
         }

         FileInfo file = files.Find(x => x.Name == backupFileName);

         DinoComparer dc = new DinoComparer();
         // Drops the files whose names sort before the chosen one. With b.xml chosen among a.xml,
         // b.xml and c.xml, c.xml is restored first and then b.xml.
         int counr = files.RemoveAll(x => dc.Compare(x, file) == -1);

         files.Sort(new DinoComparer());

         while (files.Count > 0)
         {
            // Each restore deletes its own file afterwards, so a completed restore cannot be
            // applied a second time; one whose keys could not all be opened stays.
            RestoreBackup(files[files.Count - 1].FullName);
            files.RemoveAt(files.Count - 1);
         }
      }

      private void RestoreBackup(string backupFilePath)
      {
         if (string.IsNullOrEmpty(backupFilePath))
         {
            return;
         }

         Logger.Log("RestoreBackup(){");

         XmlSerializer deserializer = new XmlSerializer(typeof(XmlRegistryError[]));

         StreamReader reader = new StreamReader(backupFilePath);

         XmlRegistryError[] r = deserializer.Deserialize(reader) as XmlRegistryError[];

         if (r == null || r.Length == 0)
         {
            reader.Close();
            return;
         }

         Microsoft.Win32.RegistryKey[] keys = new Microsoft.Win32.RegistryKey[r.Length];
         bool allKeysOpened = true;
         for (int i = 0; i < r.Length; i++)
         {
            string strKey = r[i].BaseKey;
            string strSubKey = r[i].SubKey;

            RegistryKey regKey = null;

            // Make a pause if start-button was pressed
            RegScannerMasterClass.WaitWhilePause();

            // Make a callback
            RegScannerMasterClass.InvokeRestoringRegKeyChangedDelegate(strKey + '\\' + strSubKey);

            try
            {
               strKey = strKey.ToUpper();

               if (strKey.CompareTo("HKEY_CLASSES_ROOT") == 0)
               {
                  // CreateSubKey opens the key if it exists and creates it if it does not, so
                  // missing keys are recreated. An unknown hive leaves regKey null and the entry
                  // is skipped.
                  regKey = Registry.ClassesRoot.CreateSubKey(strSubKey, RegistryKeyPermissionCheck.ReadWriteSubTree);
               }

               if (strKey.CompareTo("HKEY_CURRENT_USER") == 0)
               {
                  regKey = Registry.CurrentUser.CreateSubKey(strSubKey, RegistryKeyPermissionCheck.ReadWriteSubTree);
               }

               if (strKey.CompareTo("HKEY_LOCAL_MACHINE") == 0)
               {
                  regKey = Registry.LocalMachine.CreateSubKey(strSubKey, RegistryKeyPermissionCheck.ReadWriteSubTree);
               }

               if (strKey.CompareTo("HKEY_USERS") == 0)
               {
                  regKey = Registry.Users.CreateSubKey(strSubKey, RegistryKeyPermissionCheck.ReadWriteSubTree);
               }

               if (strKey.CompareTo("HKEY_CURRENT_CONFIG") == 0)
               {
                  regKey = Registry.CurrentConfig.CreateSubKey(strSubKey, RegistryKeyPermissionCheck.ReadWriteSubTree);
               }
            }
            catch (Exception)
            {
               allKeysOpened = false;
            }

            // Entries without stored values still have their keys recreated.
            if (regKey == null || r[i].Values == null) continue;
            foreach (XmlRegistryKeyValue val in r[i].Values)
            {
               // An exception here is not caught, so the file stays open and is not deleted.
               regKey.SetValue(val.Name, val.Value, val.Type);
            }
         }

         reader.Close();

         // The backup is kept when a key could not be opened or created, so it can be restored
         // again.
         if (allKeysOpened)
            DeleteBackupFile(backupFilePath);

         Logger.Log("} CreateBackup()");
      }

      private void DeleteBackupFile(string backupFile)
      {
         try
         {
            File.Delete(backupFile);
         }
         catch
         {
            //do nothing
         }
      }

      /// <summary>
      /// Orders files by name with a culture-sensitive comparison; a null sorts before any file.
      /// </summary>
      private sealed class DinoComparer : IComparer<FileInfo>
      {
         public int Compare(FileInfo x, FileInfo y)
         {
            if (x == null)
            {
               if (y == null)
               {
                  // If x is null and y is null, they're
                  // equal. 
                  return 0;
               }

               // If x is null and y is not null, y
               // is greater. 
               return -1;
            }

            // If x is not null...
            //
            if (y == null)
               // ...and y is null, x is greater.
               return 1;

            // ...and y is not null, compare the 
            // names of the two files.
            //
            return x.Name.CompareTo(y.Name);
         }
      }

      public static string k19 = string.Empty;
   }
}
