/*
 * Runs a full registry scan on a dedicated background STA thread. Eleven scanners run in fixed
 * order and share one HelpfulClassBase, and ScaningCompited is then raised with that object's
 * CountError. BeginScaningAll aborts any earlier scan thread, starts a new one and joins it, so
 * the caller blocks until the scan and the event handlers finish. InvokeScaningPathChanged and
 * WaitWhilePause have empty bodies, so scanner progress reports are dropped and scans never pause.
 */
using System;
using Common;
using System.Linq;
using System.Threading;
using RegistryCleaner.Scanners;
using System.Windows;

namespace RegistryCleaner
{
   /// <summary>
   /// Registry scanner master class
   /// </summary>
   public class RegistryScannerSpecialMasterClass : IRegistryScannerMasterClass
   {
      /// <summary>
      /// The thread from the latest BeginScaningAll call; StopScaning aborts it.
      /// </summary>
      private Thread scaningThread;
      public event ScaningComplitedWithCountDelegate ScaningCompited;


      /// <summary>
      /// RegistryScanner constructor.
      /// </summary>
      public RegistryScannerSpecialMasterClass()
      {
      }

      /// <summary>
      /// Begin scaning all
      /// </summary>
      public void BeginScaningAll()
      {
         StopScaning();

         scaningThread = new Thread(new ThreadStart(ScaningThreadMethod));
         scaningThread.IsBackground = true;
         scaningThread.SetApartmentState(ApartmentState.STA);
         // Copying the caller's cultures keeps culture-dependent formatting and comparison in the
         // scanners the same as on the calling thread.
         scaningThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
         scaningThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
         scaningThread.Start();
         scaningThread.Join();
      }

      /// <summary>
      /// Make scaning thread start path changed notification
      /// </summary>
      /// <param name="path">New path</param>
      public void InvokeScaningPathChanged(string path)
      {
      }

      /// <summary>
      /// Cancel scaning
      /// </summary>
      public void StopScaning()
      {
        if (scaningThread == null)
        {
           return;
        }

        try
        {
            // Any exception from Abort, including on runtimes that do not support it, is
            // swallowed.
            scaningThread.Abort();
        }
        catch
        {
            //ignore				
        }
      }

      /// <summary>
      /// Wait while pause
      /// </summary>
      public void WaitWhilePause()
      {
      }

      /// <summary>
      /// Scaning master method
      /// </summary>
      private void ScaningThreadMethod()
      {
         // count stays zero when any scanner throws. The remaining scanners are skipped, the
         // exception is written to the console, and the event is still raised with zero.
         int count = 0;
         try
         {
            HelpfulClassBase _helpfulClass = new HelpfulClassBase();

            bool isComCompleted = new ActivexComObjects(this, _helpfulClass).StartScaning();
            bool isAppInfoCompleted = new ApplicationInfo(this, _helpfulClass).StartScaning();
            bool isAppPathsCompleted = new ApplicationPaths(this, _helpfulClass).StartScaning();
            bool isAppSettingsCompleted = new ApplicationSettings(this, _helpfulClass).StartScaning();
            bool isSharedDllsCompleted = new SharedDlLs(this, _helpfulClass).StartScaning();
            bool isStartupsCompleted = new StartupFiles(this, _helpfulClass).StartScaning();
            bool isDriversCompleted = new SystemDrivers(this, _helpfulClass).StartScaning();
            bool isMruListsCompleted = new UserMruLists(this, _helpfulClass).StartScaning();
            bool isFontsCompleted = new WindowsFonts(this, _helpfulClass).StartScaning();
            bool isHelpFilesCompleted = new WindowsHelpFiles(this, _helpfulClass).StartScaning();
            bool isSoundsCompleted = new WindowsSounds(this, _helpfulClass).StartScaning();

            count = _helpfulClass.CountError;
         }
         catch (Exception e)
         {
            Console.WriteLine(e);
         }
         // Copying the delegate to a local keeps the null test and the call on the same handler,
         // even if the last subscriber leaves in between.
         var handler = ScaningCompited;
         if (handler != null)
         {
            handler(count);
         }
      }
   }
}
