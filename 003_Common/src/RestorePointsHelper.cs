using System;
using System.Diagnostics;
using System.IO;
using System.Text;

namespace Common
{
	/// <summary>
	/// Applies registry settings given as the text of a .reg file.
	/// </summary>
	public static class RestorePointsHelper
	{
		/// <summary>
		/// Writes the text to a temporary .reg file and has the registry editor import it silently;
		/// the file is removed afterwards. A failure to start the editor is thrown to the caller.
		/// </summary>
		public static void AddFileSecurity(string regFileText)
		{
			string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".reg");
			File.WriteAllText(path, regFileText, Encoding.Unicode);
			try
			{
				using (Process process = Process.Start(new ProcessStartInfo
				{
					FileName = "regedit.exe",
					Arguments = "/s \"" + path + "\"",
					UseShellExecute = false,
					CreateNoWindow = true
				}))
				{
					process?.WaitForExit();
				}
			}
			finally
			{
				File.Delete(path);
			}
		}
	}
}
