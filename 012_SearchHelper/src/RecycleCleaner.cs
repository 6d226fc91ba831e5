using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Shell32;
using Alvario.Common.Win32NativeSupport;
using Alvario.Common.Helper.RecycleBin;

namespace SearchHelper
{
	public class RecycleCleaner
	{
		private bool paused;
		private Thread scanThread;
		private ScanCompalateHandler scanComplate;

		private static List<string> recyclerClean;
		public static List<string> RecyclerClean {
			get {
				return recyclerClean;
			}
			set {
				recyclerClean = value;
			}
		}
		
		public delegate void ScanCompalateHandler ();
		/// <summary>
		/// Tritt auf sobald der Scan zu Ende ist.
		/// </summary>
		public event ScanCompalateHandler ScanComplete
		{
			// Adds the handler without a lock, using a compare-and-swap loop. If another thread
			// changed the field between the read and the swap, the loop retries with the new
			// value.
			add {
				ScanCompalateHandler handler = scanComplate;
				ScanCompalateHandler comparand;

				do {
					comparand = handler;
					ScanCompalateHandler combined = (ScanCompalateHandler)System.Delegate.Combine (comparand, value);
					handler = System.Threading.Interlocked.CompareExchange<ScanCompalateHandler> (ref scanComplate,combined, comparand);
				} while ((object)handler != (object)comparand);
			}
			remove {
				ScanCompalateHandler handler = scanComplate;
				ScanCompalateHandler comparand;

				do {
					comparand = handler;
					ScanCompalateHandler reduced = (ScanCompalateHandler)System.Delegate.Remove (comparand, value);
					handler = System.Threading.Interlocked.CompareExchange<ScanCompalateHandler> (ref scanComplate,reduced, comparand);
				} while ((object)handler != (object)comparand);
			}
		}

		/// <summary>
		/// Leert den Papierkorb.
		/// </summary>
		/// <returns><c>true</c> wenn Papierkorb geleert wurde, ansonst <c>false</c></returns>
		public static bool EmptyRecycleBin ()
		{
			// Any failure stops the loop and returns false, even if some bins were already
			// emptied.
			try {
				foreach (var item in GetAllRecyclers()) {
					RecycleBinHelper.EmptyRecycleBin (item);
				}
				return true;
			} catch (Exception) {
				return false;
			}
		}

		/// <summary>
		/// Alle verfügbaren Papierkörbe mit Lauwerknamen rausgeben.
		/// </summary>
		/// <returns>Papierkörbe</returns>
		public static List<string> GetAllRecyclers ()
		{
			var drives = DriveInfo.GetDrives ();

			List<string> result = new List<string>();

			// Only fixed drives are included. Each drive gives three folder names, covering the
			// different recycle-bin layouts, whether or not those folders exist.
			foreach (var drive in drives) {
				if (drive.DriveType == DriveType.Fixed) {
					result.AddRange (GetRecyclers (drive.Name));
				}
			}

			return result;
		}

		/// <summary>
		/// The recycle-bin folders of the drive whose root is driveName ("E:\"), whether or not
		/// they exist.
		/// </summary>
		public static List<string> GetRecyclers (string driveName)
		{
			return new List<string> { driveName + "$Recycle.Bin", driveName + "RECYCLER", driveName + "RECYCLED" };
		}
		/// <summary>
		/// Gibt alle Dateinamen im Papierkorb 
		/// </summary>
		/// <returns>Dateinamen im Papierkorb</returns>
		public List<string> GetRecycleBinFilenames ()
		{
			List<string> results = new List<string>();
			Type shellAppType = Type.GetTypeFromProgID ("Shell.Application");
			object shell = Activator.CreateInstance (shellAppType);
			// Shell namespace 10 is the Recycle Bin. The Shell COM object needs an STA thread, and
			// StartScan makes sure of that.
			Folder recycleBin = (Folder)shellAppType.InvokeMember ("NameSpace", System.Reflection.BindingFlags.InvokeMethod, null, shell, new object[] { 10 });

			foreach (FolderItem2 item in recycleBin.Items())
			{
				try{
					results.Add (item.Path);
				}catch (Exception ex) {
					Console.WriteLine (ex);
				}
			}
			// Frees the Shell object. The folder and item objects are not freed here.
			var x = System.Runtime.InteropServices.Marshal.FinalReleaseComObject (shell);
			return results;
		}

		/// <summary>
		/// Sucht die Dateien in den Papierkörben.
		/// </summary>
		/// <returns>Dateien in den Papierkörben</returns>
		public List<string> GetRecyclersFiles ()
		{
			List<string> results = new List<string>();

			foreach (var item in GetAllRecyclers()) {
				foreach (var file in SearchUtilities.Search (item, "*", false)) {
					// Only files that FileIONative.IsFileLocked reports as not locked are added.
					if(!FileIONative.IsFileLocked (file)) {
						results.Add (file);
					}
				}
			}

			return results;
		}
		/// <summary>
		/// Pausiert den Scan.
		/// </summary>
		public void Pause()
		{
			Common.Logger.Log ("PAUSE FAGT AUFGEFRUFEN");
			paused = true;
		}
		/// <summary>
		/// Fahrt den Scan weiter.
		/// </summary>
		public void Resume()
		{
			Common.Logger.Log ("RESUME FAGT AUFGEFRUFEN");
			paused = false;
		}
		/// <summary>
		/// Startet den Scan.
		/// </summary>
		public void StartScan()
		{
			// Any earlier scan thread is stopped first.
			StopScan();

			// An STA caller runs the scan directly. Otherwise a new STA thread copies the caller's
			// cultures and runs it, and Join blocks until it ends, so the call is synchronous
			// either way.
			if(Thread.CurrentThread.GetApartmentState() == ApartmentState.STA) {
				Scan();
			} else {
				scanThread = new Thread (Scan);
				scanThread.IsBackground = true;
				scanThread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
				scanThread.CurrentUICulture = System.Threading.Thread.CurrentThread.CurrentUICulture;
				scanThread.SetApartmentState (ApartmentState.STA);

				scanThread.Start();
				scanThread.Join();
			}
		}
		/// <summary>
		/// Stoppt den Scan.
		/// </summary>
		public void StopScan()
		{
			// Thread.Abort is used here, and a ThreadStateException from it is ignored.
			try {
				paused = false;
				if (scanThread != null)
					scanThread.Abort();
			} catch (ThreadStateException) {}
		}

		public void TogglePause ()
		{
			paused = !paused;
		}

		/// <summary>
		/// Stores the bin contents in the static RecyclerClean, so every instance shares them, and
		/// then raises ScanComplete. The paused flag is never checked here.
		/// </summary>
		private void Scan ()
		{
			Common.Logger.Log ("SCAN FAGT AUFGEFRUFEN NACH SCAN DOCH NOCH EMPTYRECYCLEBIN FAGT ERSCHEINT");
			RecyclerClean = GetRecycleBinFilenames();
			if(scanComplate != null)
				scanComplate();
			Common.Logger.Log ("SCAN FAGT AUFGEFRUFEN NACH SCAN UND EMPTYRECYCLEBIN FAGT ERSCHEINT");
		}
	}
}
