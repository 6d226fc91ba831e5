/*
 * Removes registry errors from the shared list in HelpfulClass.RegistryCleaner. DeleteErrors walks
 * the list and passes each checked entry the controller agrees to fix to RemoveError.
 * ManualDeleteError sends one entry straight there. RemoveError reads the entry's UI wrapper
 * Delete flag through the dispatcher and deletes the registry value or subkey tree unless isFake
 * is set. It then removes the entry from the list inside another dispatcher call and raises
 * ErrorDeleted with the wrapper. An entry leaves the list only after its delete reports success.
 */
using System;
using System.Collections.Generic;

using Common;
using Action = System.Action;
using System.Security.Permissions;
using System.Runtime.InteropServices;
using System.Reflection;
using Microsoft.Win32;
using System.Windows;
using Alvario.Common.DispatherUtilities;
using System.Windows.Threading;

namespace RegistryCleaner
{
   #region Deleter class
   public class Deleter
   {
      #region Deleter properties and fields

      /// <summary>
      /// Called when an error is deleted.
      /// </summary>
      public event Action<RegInfo> ErrorDeleted;

      /// <summary>
      /// Master RegistryScanner
      /// </summary>
      private readonly RegistryScannerMasterClass RegScannerMasterClass;
      private readonly HelpfulClass _helpfulClass = new HelpfulClass();
      #endregion

      /// <summary>
      /// Deleter constructor.
      /// </summary>
      /// <param name="regScannerMasterClass">The RegScanner Master Class.</param>
      public Deleter(RegistryScannerMasterClass regScannerMasterClass)
      {
         RegScannerMasterClass = regScannerMasterClass;
      }

      #region Auto deleter

      /// <summary>
      /// Autodeleter
      /// </summary>
      /// <param name="controller"></param>
      /// <param name="isFake"></param>
      public void DeleteErrors(IRegFixController controller, bool isFake = false)
      {
         Logger.Log("DeleteErrors()");

         if (HelpfulClass.RegistryCleaner == null)
         {
            return;
         }

         // Walks from the last index down, so removing entry i leaves the indices still to visit
         // unchanged. With three errors the order is 2, 1, 0.
         for (int i = HelpfulClass.RegistryCleaner.Error.Count - 1; i >= 0; i--)
         {
            // An exception for one entry is swallowed, and the loop goes on with the next lower
            // index.
            try
            {
               RegistryError key = HelpfulClass.RegistryCleaner.Error[i];
               if (!key.IsChecked)
               {
                  continue;
               }

               // Make a pause if start-button was pressed
               RegScannerMasterClass?.WaitWhilePause();

               // A false answer ends the whole pass and leaves every lower-index error in place.
               if (controller.ReportWantFixError())
               {
                  // Make a callback
                  RegScannerMasterClass?.InvokeCleaningPathChanged(key.RegKeyPath);

                  // Recorded before removal, so it holds the type of the entry about to be
                  // cleaned.
                  HelpfulClass.RegistryCleaner.LastCleanErrorType = HelpfulClass.RegistryCleaner.Error[i].ErrorType;

                  // Without a current WPF Application nothing is deleted, although the path
                  // callback has already fired.
                  if (Application.Current != null)
                  {
                     RemoveError(key, isFake);

                     System.Threading.Thread.Sleep(0);
                  }
               }
               else
               {
                  break;
               }
            }
            catch (Exception)
            {
            }

         }
         Logger.Log("} DeleteErrors()");
      }
      /// <summary>
      /// Manual deleter
      /// </summary>
      /// <param name="error"></param>
      /// <param name="isFake"></param>
      public void ManualDeleteError(RegistryError error, bool isFake = false)
      {
         Logger.Log("ManualDeleteError(){");

         var key = error;
         // Unlike DeleteErrors, this skips the IsChecked test, the pause and the controller query.
         HelpfulClass.RegistryCleaner.LastCleanErrorType = error.ErrorType;

         if (Application.Current != null)
         {
            RemoveError(key, isFake);
         }

         Logger.Log("} ManualDeleteError()");
      }

      private void RemoveError(RegistryError key, bool isFake = false)
      {
         var uiWrapper = key.UIWrapper;
         bool isDelete = false;
         // A null wrapper, or a Delete value other than true, leaves the entry untouched in both
         // the registry and the list.
         DispatcherHelper.Invoke(DispatcherPriority.Normal, new Action(delegate ()
         {
            isDelete = (uiWrapper != null) &&
                       (((ResultInfo)uiWrapper).Delete == true);
         }), true);

         if (isDelete)
         {
            bool isDeleted = false;

            // With isFake the registry is not touched, but the entry still counts as deleted. It
            // therefore leaves the list and ErrorDeleted fires.
            if (!isFake)
            {
               isDeleted = DeleteRegistryKey(key.BaseKey, key.SubKey, key.ValueName);
            }
            else
            {
               isDeleted = true;
            }

            if (isDeleted)
            {
               DispatcherHelper.Invoke(DispatcherPriority.Normal, new Action(delegate ()
               {
                  var _ = HelpfulClass.RegistryCleaner.Error.Remove(key);
               }), true);

               // Raise the deleted event
               ErrorDeleted?.Invoke(uiWrapper);
            }
         }
      }
      #endregion

      [DllImport("advapi32.dll", EntryPoint = "RegDeleteValue")]
      static extern int RegDeleteValueA(int hKey, string lpValueName);
      /// <summary>
      /// With a value name, deletes only that value from the opened key. Otherwise deletes the
      /// whole subkey tree under the named root. Returns true when the key cannot be opened.
      /// Returns false for an unknown root name or any exception.
      /// </summary>
      public static bool DeleteRegistryKey(string strBaseKey, string strSubKey, string strLimitValue)
      {
         var key = HelpfulClassBase.OpenRegKey(strBaseKey, strSubKey);

         if (key == null) return true;

         try
         {
            // Demands full access to the key's path. A refused demand throws and ends in the
            // catch, which returns false.
            var regkey = new RegistryPermission(RegistryPermissionAccess.AllAccess, key.Name);
            regkey.Demand();

            if (!string.IsNullOrEmpty(strLimitValue))
            {
               // The native handle is read from RegistryKey's non-public hkey field by reflection
               // and passed to the Win32 call as a 32-bit int.
               var fi = key.GetType().GetField("hkey", BindingFlags.Instance | BindingFlags.NonPublic);

               int hkey = ((SafeHandle)fi.GetValue(key)).DangerousGetHandle().ToInt32();
               DeleteRegistryKeyValue(hkey, strLimitValue);
            }
            else
            {
               RegistryKey bk = null;
               // Root names are compared after ToUpper, so hkey_users and HKEY_USERS both select
               // Registry.Users.
               if (strBaseKey.ToUpper().CompareTo(@"HKEY_CLASSES_ROOT") == 0)
               {
                  bk = Registry.ClassesRoot;
               }
               else if (strBaseKey.ToUpper().CompareTo(@"HKEY_CURRENT_USER") == 0)
               {
                  bk = Registry.CurrentUser;
               }
               else if (strBaseKey.ToUpper().CompareTo(@"HKEY_LOCAL_MACHINE") == 0)
               {
                  bk = Registry.LocalMachine;
               }
               else if (strBaseKey.ToUpper().CompareTo(@"HKEY_USERS") == 0)
               {
                  bk = Registry.Users;
               }
               else if (strBaseKey.ToUpper().CompareTo(@"HKEY_CURRENT_CONFIG") == 0)
               {
                  bk = Registry.CurrentConfig;
               }
               else
               {
                  return false;
               }

               if (bk != null)
               {
                  // Removes the subkey together with every key beneath it.
                  bk.DeleteSubKeyTree(strSubKey);
                  bk.Flush();
                  bk.Close();
               }
            }
         }
         catch
         {
            return false;
         }

         key.Close();
         return true;
      }
      private static void DeleteRegistryKeyValue(int hKey, string strName)
      {
         if (hKey != 0)
         {

            strName = strName.ToUpper().CompareTo("(Default)") == 0 ? "" : strName;

            int _ = RegDeleteValueA(hKey, strName);
         }
      }

      public static string k17 = "Keep this in Build. May be useful for obfuscation alignment.";
   }
   #endregion
}
