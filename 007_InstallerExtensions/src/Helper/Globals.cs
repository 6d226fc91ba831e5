namespace InstallerExtensions.Helper;

/// <summary>
/// Where the installed product keeps its state: HKLM\SOFTWARE\SelbeTo\CleanMyPC, whose licence value
/// the product sets to "Deactivated" when its licence is taken back.
/// </summary>
public static class Globals {
	public const string ApplicationRegName = @"SOFTWARE\SelbeTo";
	public const string ProductNameRegKey = "CleanMyPC";
	public const string LicenseRegKey = "LicenseKey";
	public const string Deactivated = "Deactivated";
}
