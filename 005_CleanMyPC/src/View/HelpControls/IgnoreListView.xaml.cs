namespace CleanMyPC.View.HelpControls
{
    using System.Windows;
    using CleanMyPC.Common;

    /// <summary>
    /// Interaction logic for IgnoreListView.xaml
    /// </summary>
    public partial class IgnoreListView : Window
    {
        /// <summary>
        /// Code-behind only loads the XAML; any folder list behaviour comes from bindings.
        /// </summary>
        public IgnoreListView()
        {
            InitializeComponent();
        }
    }
}
