using System;
using System.Windows.Forms;

namespace CleanMyPC.Dialogs
{
    /// <summary>
    /// The program's own folder dialog, used on newer systems in place of the Windows Forms one.
    /// It asks for a folder through the Windows Forms folder browser, started at SelectedPath and
    /// with a "new folder" button, and hands the chosen folder back in SelectedPath.
    /// </summary>
    public class FolderBrowserDialog : CommonDialog
    {
        public string SelectedPath { get; set; }

        public override void Reset()
        {
            SelectedPath = null;
        }

        protected override bool RunDialog(IntPtr hwndOwner)
        {
            using (var dialog = new System.Windows.Forms.FolderBrowserDialog { SelectedPath = SelectedPath ?? string.Empty, ShowNewFolderButton = true })
            {
                if (dialog.ShowDialog(NativeWindow.FromHandle(hwndOwner)) != DialogResult.OK)
                {
                    return false;
                }

                SelectedPath = dialog.SelectedPath;
                return true;
            }
        }
    }
}
