/*
 * Decides whether a bound value looks like an email address: null, empty or non-matching text, or
 * any exception while checking, yields an invalid result with no error content.
 */
namespace InstallerExtensions.ValidationRules;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using ValidationResult = System.Windows.Controls.ValidationResult;

public class EmailValidationRule : ValidationRule {
	private readonly Regex emailRegex = new(@"\A[a-z0-9!#$%&'*+_=?^`{|}~-]+(\.[a-z0-9!#$%&'*+_=?^1`{|}~-]+)*@([a-z0-9]([a-z0-9-]*[a-z0-9])?\.)+[a-z0-9](?:[-a-z0-9]*[a-z0-9])?\z", RegexOptions.IgnoreCase);

	public override ValidationResult Validate(object value, CultureInfo cultureInfo) {
		try {
			if (value == null) return new ValidationResult(false, null);
			if (string.IsNullOrEmpty(value.ToString())) return new ValidationResult(false, null);
			return !this.emailRegex.IsMatch(value.ToString()!) ? new ValidationResult(false, null) : new ValidationResult(true, null);
		}
		catch {
			return new ValidationResult(false, null);
		}
	}
}
