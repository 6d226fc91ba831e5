namespace InstallerExtensions.Enums;

/// <summary>
/// The reasons the uninstall survey offers. None (zero) means no reason is chosen yet; the value is
/// sent as the started event's id.
/// </summary>
public enum UninstallSurveyEnum {
	None,
	DidnotSolveMyProblem,
	TooExpensive,
	TooComplicated,
	NoneOfTheAbove
}
