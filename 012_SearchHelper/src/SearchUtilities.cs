/*
 * Walks directory trees breadth-first with a queue, either totaling file sizes or lazily yielding
 * matching file paths. Folders that cannot be listed are skipped silently in both walks.
 */
using System.Collections.Generic;
using System.IO;
using System;
namespace SearchHelper
{
	static class SearchUtilities
	{
		/// <summary>
		/// Sums the sizes of all files under aPath; a file path or an unreadable folder contributes
		/// 0. One failing file ends the count for the rest of its folder, and reparse-point folders
		/// are enqueued too.
		/// </summary>
		public static long GetSize (string aPath)
		{
			if (string.IsNullOrEmpty (aPath))
				return 0;
			
			long res = 0;
			Queue<string> q = new Queue<string>();
			string[] directories = null;
			q.Enqueue(aPath);
            
			while(q.Count > 0)
			{
				string directory = q.Dequeue();
				
				try{
					var files = Directory.GetFiles (directory, "*");
					foreach(string file in files) {
						FileInfo fi = new FileInfo(file);
						res += fi.Length;
					}
				}catch{}
					
				directories = null;
				
				try{
					directories = Directory.GetDirectories (directory);
				}catch {}
				
				if (directories != null && directories.Length > 0) {
					foreach (string dir in directories){
						q.Enqueue(dir);
					}
				}
			}
			
            return res;
		}
		
        /// <summary>
        /// Searches the specified root.
        /// </summary>
        /// <param name="root">The root.</param>
        /// <param name="searchPattern">The search pattern.</param>
        /// <returns></returns>
		public static IEnumerable<string> Search (string root, string searchPattern, bool specificScan)
		{
			// Runs only when enumerated. Without specificScan, searchPattern is a GetFiles
			// wildcard. With it, the pattern is a case-insensitive substring: a folder whose path
			// contains it yields all its files and is recorded. In other folders, GetFiles uses
			// the pattern as a wildcard, and only paths containing it are kept.
			System.Collections.Generic.Queue<string> dirQueue = new System.Collections.Generic.Queue<string>();
			System.Collections.Generic.List<string> resultDirs = new List<string>();
			string aDir;
			dirQueue.Enqueue (root);
			
			while (dirQueue.Count > 0)
			{
				// Hole den nächsten Pfad aus der Queue
				aDir = dirQueue.Dequeue();

				bool has = false;
				string[] fileList = null;
				// Hole alle Dateien im Ordner die dem Suchmuster entsprechen
				try
				{
					if(specificScan) {
						// Muss auch in aDir vorkommen.
						if(aDir.IndexOf(searchPattern, StringComparison.CurrentCultureIgnoreCase) != -1)
						{
							has = true;
							fileList = Directory.GetFiles(aDir, "*");
							resultDirs.Add (aDir);
						}else{
							fileList = Directory.GetFiles(aDir, searchPattern);
						}
					}else{
						fileList = Directory.GetFiles(aDir, searchPattern);
					}
				}catch{}

				// Alle Pfade, die dem Suchmuster entsprechen, zurückgeben.
				if(fileList != null && fileList.Length > 0)
				{
					if(specificScan)
					{
						if(has)
						{
							foreach (string s in fileList.Length <= 0 ? new string[]{} : fileList) {
								// Entries whose name part is empty or whitespace are not yielded.
								if(!String.IsNullOrEmpty(Path.GetFileName(s).Trim())) {
									yield return s;
								}
							}
							fileList = null;
							has = false;
						}else{
							foreach (string file in fileList) {
								if(file.IndexOf(searchPattern, StringComparison.CurrentCultureIgnoreCase) != -1 && !String.IsNullOrEmpty(
									Path.GetFileName(file).Trim()))
								{
									yield return file;
								}
							}
							fileList = null;
						}
					}else{
						foreach (string file in fileList.Length <= 0 ? new string[]{} : fileList) {
							if(!String.IsNullOrEmpty(Path.GetFileName(file).Trim())) {
								yield return file;
							}
						}
						fileList = null;
					}
				}

				// Hole die Unterpfade im aktuellen Pfad.
				fileList = null;
				try
				{
					// A folder whose subfolders cannot be listed still had its files yielded
					// above.
					fileList = Directory.GetDirectories(aDir);
				}catch{}
				
				// Alle Unterpfade in die Queue hinzufügen.
				if (fileList != null && fileList.Length > 0)
				{
					foreach (string subDir in fileList) {
						if(!String.IsNullOrEmpty(Path.GetFileName(subDir).Trim())) {
							try
							{
								DirectoryInfo di = new DirectoryInfo(subDir);
								// Junctions and symbolic links are not queued, so they are not
								// followed.
								if ((di.Attributes & FileAttributes.ReparsePoint) == 0)
								{
									dirQueue.Enqueue(subDir);
								}
							}
							// Wenn etwas bei der Zugriffsrechtprüfung schief geht, wird der Pfad einfach nicht durchsucht.
							catch{}
						}
					}
				}
				aDir = null;
			}
			// Only specificScan fills resultDirs; after every file, the matched folders come out
			// sorted with \*.* appended, for example C:\x\Temp\*.*.
			resultDirs.Sort ();
			
			foreach (string item in resultDirs) {
				yield return item + "\\*.*";
			}
		}
	}
}
