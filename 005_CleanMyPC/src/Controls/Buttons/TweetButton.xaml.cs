/*
 * Button subclass whose constructor only loads its XAML, so its look comes from TweetButton.xaml.
 */
using System.Windows.Controls;

namespace CleanMyPC.Controls.Buttons
{
    /// <summary>
    /// Interaction logic for TweetButton.xaml
    /// </summary>
    public partial class TweetButton : Button
    {
        #region Constructor

        public TweetButton()
        {
            InitializeComponent();
        }

        #endregion
    }
}
