namespace InstallerExtensions;
using System;
using System.Globalization;
using System.IO;
using Alvario.Modules.Language.Providers;

/// <summary>
/// The survey's texts: the Locale files in the Languages folder beside the program.
/// </summary>
public class InstallerExtensionTranslationProvider : XmlTranslationProvider, ITranslationProvider {
	public InstallerExtensionTranslationProvider() : base(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Languages")) {
	}

	/// <summary>
	/// A language with no file reads en-US's, the one always shipped, as the main program's
	/// CleanMyPCPaths.LanguageFile does.
	/// </summary>
	public new object Translate(string key, CultureInfo currentLanguage) => base.Translate(key, this.ExistLanguage(currentLanguage) ? currentLanguage : new CultureInfo("en-US"));
}
