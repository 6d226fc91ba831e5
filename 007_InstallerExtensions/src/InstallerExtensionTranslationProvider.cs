namespace InstallerExtensions;
using System;
using System.IO;
using Alvario.Modules.Language.Providers;

/// <summary>
/// The survey's texts: the Locale files in the Languages folder beside the program.
/// </summary>
public class InstallerExtensionTranslationProvider : XmlTranslationProvider {
	public InstallerExtensionTranslationProvider() : base(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages")) {
	}
}
