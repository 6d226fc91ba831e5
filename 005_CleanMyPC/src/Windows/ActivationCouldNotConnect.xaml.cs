/*
 * Shows a message window that closes on OK or on the Escape key. The second constructor replaces
 * the label text with the given message.
 */
using System.Windows;
using System.Windows.Input;
using Alvario.Infrastructure.Base;

namespace CleanMyPC.Windows
{
    /// <summary>
    /// Interaction logic for ActivationCouldNotConnect.xaml
    /// </summary>
    public partial class ActivationCouldNotConnect : CleanMyPcWindowBase
    {
        public ActivationCouldNotConnect()
        {
            this.InitializeComponent();
        }

        public ActivationCouldNotConnect(string labelText)
        {
            this.InitializeComponent();
            this.Label.Text = labelText;
        }


        /// <summary>
        /// Escape closes the window just as OK does. Other keys are ignored.
        /// </summary>
        private void CleanMyPcWindowBase_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                this.Close();
            }
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
