/*
 * Button subclass whose constructor only loads its XAML, so its look comes from
 * TweetFollowButton.xaml.
 */
using System.Windows.Controls;

namespace CleanMyPC.Controls.Buttons
{
    /// <summary>
    /// Interaction logic for TweetFollowButton.xaml
    /// </summary>
    public partial class TweetFollowButton : Button
    {
        #region Constructor

        public TweetFollowButton()
        {
            InitializeComponent();
        }
 
        #endregion
    }
}
