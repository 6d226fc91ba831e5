/*
 * Button subclass whose constructor only loads its XAML, so its look comes from
 * GoToFolderButton.xaml.
 */
using System.Windows.Controls;

namespace CleanMyPC.Controls.Buttons
{
    /// <summary>
    /// Interaction logic for GoToFolderButton.xaml
    /// </summary>
    public partial class GoToFolderButton : Button
    {
        #region Constructor

        public GoToFolderButton()
        {
            InitializeComponent();
        }

        #endregion
    }
}
