namespace InstallerExtensions;
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;
using Alvario.Common.Helper;
using Helper;
using Microsoft.Win32;

/// <summary>
/// The installed product's settings as the installer sees them: the interface language and the
/// consent to share system information from its settings file, the consent overridden by the
/// registry flag (1 or 0) as the product itself reads it. The file is read, as the product writes
/// it through XmlParser (encrypted binary XML), at each use; anything missing keeps the product's
/// defaults, "en-US" and no consent.
/// </summary>
public static class UserSettings {
	/// <summary>
	/// Where the product saves its settings (its own UserSettings.PathToSave).
	/// </summary>
	public static string PathToSave { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"SelbeTo\CleanMyPC\settings.xml");

	public static string Language => (string?)Load()?.Element("InterfaceLanguage") ?? "en-US";

	public static bool PrivacyShareSystemInfo {
		get {
			try {
				using RegistryKey? key = Registry.LocalMachine.OpenSubKey(Globals.ApplicationRegName + @"\" + Globals.ProductNameRegKey);
				string? flag = key?.GetValue("PrivacyShareSystemInfo")?.ToString();
				if (flag == "1" || flag == "0") return flag == "1";
			}
			catch {
			}
			return (bool?)Load()?.Element("PrivacyShareSystemInfo") ?? false;
		}
	}

	private static XElement? Load() {
		try {
			if (!File.Exists(PathToSave)) return null;
			using FileStream file = File.OpenRead(PathToSave);
			return XElement.Load(XmlDictionaryReader.CreateBinaryReader(XmlDecoder.DecryptStream(file), XmlDictionaryReaderQuotas.Max));
		}
		catch {
			return null;
		}
	}
}
