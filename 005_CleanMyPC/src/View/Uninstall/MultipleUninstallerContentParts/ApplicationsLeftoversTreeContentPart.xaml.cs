/*
 * Code-behind for the leftovers tree content part; its constructor only loads the XAML-defined
 * layout through InitializeComponent.
 */
using System.Windows.Controls;

namespace CleanMyPC.View.Uninstall.MultipleUninstallerContentParts
{
	/// <summary>
	/// Interaction logic for ApplicationsLeftoversTreeContentPart.xaml
	/// </summary>
	public partial class ApplicationsLeftoversTreeContentPart : UserControl
	{
		public ApplicationsLeftoversTreeContentPart()
		{
			this.InitializeComponent();
			
		}
	}
}
