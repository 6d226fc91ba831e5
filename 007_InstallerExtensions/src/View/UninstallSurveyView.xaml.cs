/*
 * Code-behind that only loads the view's XAML-defined layout.
 */
namespace InstallerExtensions.View;
using System.Windows.Controls;

public partial class UninstallSurveyView {
	public UninstallSurveyView() => InitializeComponent();
}
