/*
 * Button subclass whose constructor only loads its XAML, so its look comes from IUTButton.xaml.
 */
using System.Windows.Controls;

namespace CleanMyPC.Controls.Buttons
{
    /// <summary>
    /// Interaction logic for IUTButton.xaml
    /// </summary>
    public partial class IUTButton : Button
    {
        #region Constructor

        public IUTButton()
        {
            InitializeComponent();
        }

        #endregion
    }
}
