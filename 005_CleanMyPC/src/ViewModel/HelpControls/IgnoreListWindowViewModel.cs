namespace CleanMyPC.ViewModel.HelpControls
{
    using System.Linq;
    using System.Windows;
    using System.Windows.Forms;
    using global::CleanMyPC.Common;
    using Alvario.Infrastructure.MessageManager;
    using Alvario.Modules.MyComputer.Core.IgnoreList;
    using Alvario.Modules.MyComputer.ViewModel.IgnoreList;
    using Application = System.Windows.Application;

    /// <summary>
    /// The ignore list window's view model: the folder comes from the program's folder dialog and
    /// the messages from MessageManager, over the window the user is in.
    /// </summary>
    public sealed class IgnoreListWindowViewModel : IgnoreListViewModel
    {
        public IgnoreListWindowViewModel(IScannerIgnoreListController ignoreList)
            : base(ignoreList)
        {
        }

        protected override string PickFolder()
        {
            var dialog = new Dialogs.FolderBrowserDialog();
            return dialog.ShowDialog() == DialogResult.OK ? dialog.SelectedPath : null;
        }

        protected override bool ShowMessage(MessageTypes messageType)
        {
            return MessageManager.ShowMessage(messageType, Application.Current.Windows.OfType<Window>().FirstOrDefault(window => window.IsActive));
        }
    }
}
