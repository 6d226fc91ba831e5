using System.Windows.Media.Animation;

namespace CleanMyPC.View.Uninstall
{
    /// <summary>
    /// Interaction logic for MultipleUninstallView.xaml
    /// </summary>
    public partial class MultipleUninstallView
    {
        /// <summary>
        /// Builds the window with its named parts from the XAML.
        /// </summary>
        public MultipleUninstallView()
        {
            InitializeComponent();
        }
    }
}
