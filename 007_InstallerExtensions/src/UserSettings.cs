namespace InstallerExtensions;
using System;
using System.IO;
using System.Xml.Linq;
using Helper;
using Microsoft.Win32;

/// <summary>
/// The installed product's settings as the installer sees them: the interface language and the
/// consent to share system information from its settings file, the consent overridden by the
/// registry flag (1 or 0) as the product itself reads it. Read once; anything missing keeps the
/// product's defaults, "en-US" and no consent.
/// </summary>
public static class UserSettings {
	private static readonly Lazy<XElement?> preferences = new(Load);

	public static string Language => (string?)preferences.Value?.Element("InterfaceLanguage") ?? "en-US";

	public static bool PrivacyShareSystemInfo {
		get {
			try {
				using RegistryKey? key = Registry.LocalMachine.OpenSubKey(Globals.ApplicationRegName + @"\" + Globals.ProductNameRegKey);
				string? flag = key?.GetValue("PrivacyShareSystemInfo")?.ToString();
				if (flag == "1" || flag == "0") return flag == "1";
			}
			catch {
			}
			return (bool?)preferences.Value?.Element("PrivacyShareSystemInfo") ?? false;
		}
	}

	private static XElement? Load() {
		try {
			string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), @"SelbeTo\CleanMyPC\settings.xml");
			return File.Exists(path) ? XDocument.Load(path).Root : null;
		}
		catch {
			return null;
		}
	}
}
