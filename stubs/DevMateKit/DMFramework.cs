// Stand-in for the shared part of DevMateKit: the framework's settings, its e-mail validation rule
// and its message box, with only what CleanMyPC calls.
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;

namespace DevMateKit.DMFramework
{
    public static class DMFrameworkSettings
    {
        /// <summary>
        /// The version of the program the framework runs in.
        /// </summary>
        public static string ApplicationVersion { get; set; } = (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version.ToString();
    }
}

namespace DevMateKit.DMFramework.UI.Common
{
    /// <summary>
    /// A message box whose Yes, No and Cancel buttons may carry their own labels. Here it shows
    /// the system's message box, which keeps its standard labels.
    /// </summary>
    public class DMMessageBox
    {
        private readonly string text;
        private readonly string caption;
        private readonly MessageBoxButton button;
        private readonly MessageBoxImage image;

        public DMMessageBox(string text, string caption, MessageBoxButton button, MessageBoxImage image)
        {
            this.text = text;
            this.caption = caption;
            this.button = button;
            this.image = image;
        }

        public string YesButtonText { get; set; }

        public string NoButtonText { get; set; }

        public string CancelButtonText { get; set; }

        public MessageBoxResult Result { get; private set; }

        public bool? ShowDialog()
        {
            Result = MessageBox.Show(text, caption, button, image);
            return Result == MessageBoxResult.Yes || Result == MessageBoxResult.OK;
        }
    }
}

namespace DevMateKit.DMFramework.UI.Common.ValidationRules
{
    /// <summary>
    /// Valid when the value is one address of the form name@domain.tld.
    /// </summary>
    public class EmailValidationRule : ValidationRule
    {
        private static readonly Regex Email = new Regex(@"^[^@\s]+@[^@\s]+\.[^@\s]+$");

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            return Email.IsMatch(value as string ?? string.Empty) ? ValidationResult.ValidResult : new ValidationResult(false, null);
        }
    }
}
