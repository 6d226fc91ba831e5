namespace CleanMyPC.View.HelpControls
{
    using System.Windows.Controls;

    /// <summary>
    /// Interaction logic for SuggestView.xaml
    /// </summary>
    public partial class SuggestView : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML for this user control.
        /// </summary>
        public SuggestView()
        {
            InitializeComponent();
        }
    }
}
