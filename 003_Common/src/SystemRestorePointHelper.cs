/*
 * Writes a small VBScript into a given folder that asks WMI's SystemRestore class to create a
 * restore point named by its first argument, then runs it through wscript.exe and deletes it.
 * CreateScriptFile must be called with the same path before RunScript, which expects the file to
 * be there.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Common
{
	public class SystemRestorePointHelper
	{
		private static string scriptName = "rprt.vbs";
		
		public static void CreateScriptFile(string path)
		{
			if(File.Exists(Path.Combine(path, scriptName)))
			{
				try
				{
					File.Delete(Path.Combine(path, scriptName));
				}
				catch{}
			}
			// CreateNew throws IOException if the delete above failed silently and the old file is
			// still there.
			var fs = File.Open(Path.Combine(path, scriptName), FileMode.CreateNew);
			var sw = new StreamWriter(fs);
			sw.WriteLine("'");
			sw.WriteLine("'The System Restore Point Creation Frequency should be set to 0 before");
			sw.WriteLine("'using this script.");
			sw.WriteLine(@"
Function CreateRestorePoint(RPName)
    Dim oServ
    Set oServ = GetObject(""winmgmts:root/default"")
    Dim oRestore
    Set oRestore = oServ.Get(""SystemRestore"")
    CreateRestorePoint = oRestore.CreateRestorePoint (RPName, 0, 100)
End Function
Call CreateRestorePoint(WScript.Arguments(0))"
				);
			sw.Close();
			fs.Close();
		}

		public static string RunScript(string path)
		{
			Process psi = new Process();
			psi.StartInfo.FileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), @"wscript.exe");
			psi.StartInfo.Arguments = @"""" + Path.Combine(path, scriptName) + @""" ""Я создал эту точку до того, как профессионалы по кейсу подменили меня""";
			psi.StartInfo.UseShellExecute = false;
			psi.StartInfo.RedirectStandardOutput = true;
			psi.StartInfo.WorkingDirectory = Environment.GetFolderPath(Environment.SpecialFolder.System);
			psi.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
			psi.StartInfo.CreateNoWindow = true;
			bool started = psi.Start();
			// Reading standard output to the end before WaitForExit keeps the child from blocking
			// on a full pipe.
			string output = psi.StandardOutput.ReadToEnd();
			psi.WaitForExit();
			// The script is removed after each run, so every run needs a fresh CreateScriptFile
			// first.
			File.Delete(Path.Combine(path, scriptName));
			return output;
		}
	}

	public class SystemRestorePointInfo
	{
		public string Description { get; set; }

		public long SequenceNumber { get; set; }

		public SystemRestorePointCreationTime CreationTime { get; set; }
	}
}
