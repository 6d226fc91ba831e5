namespace CleanMyPC.Controls.DashboardParts
{
    /// <summary>
    /// Interaction logic for WelcomeText.xaml
    /// </summary>
    public partial class WelcomeText
    {
        /// <summary>
        /// Builds the welcome panel from its XAML.
        /// </summary>
        public WelcomeText()
        {
            InitializeComponent();
        }
    }
}
