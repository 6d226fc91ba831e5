using System.Windows;
using System.Windows.Controls;

namespace CleanMyPC.Controls.Icons
{
	/// <summary>
	/// Логика взаимодействия для BalloonIcon.xaml
	/// </summary>
	public partial class BalloonIcon : UserControl
	{
		public BalloonIcon()
		{
			InitializeComponent();
		}
	}
}
