/*
 * Button subclass whose constructor only loads its XAML, so its look comes from
 * FasebookButton.xaml.
 */
using System.Windows.Controls;

namespace CleanMyPC.Controls.Buttons
{
    /// <summary>
    /// Interaction logic for FasebookButton.xaml
    /// </summary>
    public partial class FasebookButton : Button
    {
        #region Constructor

        public FasebookButton()
        {
            InitializeComponent();
        }

        #endregion
    }
}
