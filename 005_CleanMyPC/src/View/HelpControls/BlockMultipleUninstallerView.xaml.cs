/*
 * A dialog window that callers reach through the IBlockMultipleUninstallerView interface for
 * ShowDialog and DataContext, and that closes itself when Escape is pressed.
 */
namespace CleanMyPC.View.HelpControls
{
    using System;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;
    using CleanMyPC.Common;
    using Alvario.Common.DispatherUtilities;
    using Alvario.Infrastructure.Interfaces;

    /// <summary>
    /// Interaction logic for BlockMultipleUninstallerView.xaml
    /// </summary>
    public partial class BlockMultipleUninstallerView : Window, IBlockMultipleUninstallerView
    {
        public BlockMultipleUninstallerView()
        {
            InitializeComponent();
            KeyDown += this.TrialSpecialOffersWindowClose;
        }
        
        /// <summary>
        /// Forwards to Window.ShowDialog, which blocks the caller until the window closes and then
        /// returns its DialogResult.
        /// </summary>
        bool? IBlockMultipleUninstallerView.ShowDialog()
        {
            return ShowDialog();
        }

        object IBlockMultipleUninstallerView.DataContext { get { return DataContext; } set { DataContext = value; } }

        private void TrialSpecialOffersWindowClose(object sender, KeyEventArgs args)
        {
            if (args.Key == Key.Escape)
            {
                // Close is handed to DispatcherHelper.BeginInvoke at Normal priority instead of
                // being called directly from the key handler.
                DispatcherHelper.BeginInvoke(DispatcherPriority.Normal, new Action(Close), true);
            }
        }
    }
}
