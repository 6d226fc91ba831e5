/*
 * Serializes a string dictionary to JSON text, optionally Base64-encoded, and reads single INI
 * values through the Win32 GetPrivateProfileStringW call. It also totals the byte size of files
 * and folders. GetSize(string) splits semicolon-separated lists and sums each part. Each file
 * counts its own length, and each directory goes to the recursive DirectoryInfo overload, where a
 * failure on one file or subfolder drops only that item.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

[assembly: A.AssemblyInfo("QPT6mY3IQme6H3bjEESKgw==")]

namespace SearchHelper
{
	/// <summary>
	/// Help functions.
	/// </summary>
	public static class Helper
	{
		[DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", CallingConvention = CallingConvention.StdCall,
			ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern int GetPrivateProfileString (string lpAppName,
			string lpKeyName,
			string lpDefault, // Proposed default value 
			string lpReturnString,
			int nSize,
			string lpFilename); //PathToIni

		/// <summary>
		/// StringBuilder overload used by GetIniValue; the native call writes the value into the
		/// builder's buffer.
		/// </summary>
		[DllImport("KERNEL32.DLL", EntryPoint = "GetPrivateProfileStringW", CallingConvention = CallingConvention.StdCall,
			ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
		private static extern int GetPrivateProfileString (string lpAppName,
			string lpKeyName,
			string lpDefault,
			StringBuilder lpReturnString,
			int nSize,
			string lpFilename);

		public static string ConvertToJson(Dictionary<string, string> values, bool convertToBase64 = true)
		{
			string returnValue = JsonConvert.SerializeObject(values);

			//Sende nichts zurück, wenn nichts zu versenden ist!
			if(returnValue == String.Empty) return returnValue;


			//Konvertiere in Base64 wenn anzuzeigen.
			if(convertToBase64 == false) return returnValue;

			// The Base64 form encodes the UTF-8 bytes of the JSON, so {"a":"b"} becomes
			// eyJhIjoiYiJ9.
			return Convert.ToBase64String(Encoding.UTF8.GetBytes(returnValue));
		}
		public static string GetIniValue (string filename, string section, string paramName)
		{
			// The buffer holds 255 characters, and the Win32 call fills it. Only the value up to
			// the null terminator is returned.
			StringBuilder ret = new StringBuilder(255);

			// The empty default means a missing file, section or key yields an empty string.
			int i = GetPrivateProfileString (section, paramName, "", ret, 255, filename);

			return ret.ToString();
		}
		public static long GetSize (DirectoryInfo dirInfo)
		{
			long res = 0;

			// Only the per-item steps are guarded; an exception from listing dirInfo itself
			// reaches the caller.
			foreach (var info in dirInfo.GetFiles ()) {
				try { res += info.Length; } catch {}
			}

			foreach (var directory in dirInfo.GetDirectories ()) {
				try { res += GetSize (directory); } catch {}
			}

			return res;
		}
		public static long GetSize (string path)
		{
			if(path == null) return 0;

			// Example: C:\a;D:\b is summed as two separate calls, and an empty part such as one
			// after a trailing ';' adds 0.
			if(path.Contains (";"))
			{
				var parts = path.Split (';');
				long result = 0;

				foreach (var part in parts) {
					result += GetSize (part);
				}

				return result;
			}
			try{
				if (File.Exists (path)) {
					return new FileInfo (path).Length;
				}else if (Directory.Exists (path)) {
					return GetSize(new DirectoryInfo (path));
				}
			} catch {return 0;}

			return 0;
		}
	}
}
namespace A
{
	class AssemblyInfoAttribute : Attribute
	{
		public AssemblyInfoAttribute (string str) : base()
		{}
	}
}
