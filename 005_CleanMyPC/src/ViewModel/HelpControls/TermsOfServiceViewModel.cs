/*
 * Backs a terms-of-service viewer that can close and print. The close command and Escape raise
 * OnRequestClose, and the print command and Ctrl+P both run PrintAction. PrintAction asks for a
 * printer, loads the embedded RTF resource named by ResourceNameTermsOfService into a new
 * FlowDocument, and prints it with a localized job description.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Common;
using CleanMyPC.Common;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;

namespace CleanMyPC.ViewModel.HelpControls
{
	public class TermsOfServiceViewModel : ViewModelBase
	{
		public ICommand CloseCommand { get; set; }

	    public ICommand PrintCommand { get; set; }

	    /// <summary>
	    /// Must match the embedded manifest resource name exactly; otherwise
	    /// GetManifestResourceStream returns null and an empty document is printed.
	    /// </summary>
	    public string ResourceNameTermsOfService { get; set; }

        public event EventHandler OnRequestClose;

		public TermsOfServiceViewModel()
		{
			CloseCommand = new CommandModel(CloseAction);
            PrintCommand = new CommandModel(PrintAction);

            ResourceNameTermsOfService = "CleanMyPC.GdprHelper.TermsOfService.rtf";

		}

        public void WindowKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                Close();
            }

            if (e.Key == Key.P)
            {
                // Modifiers is a bit mask, so Ctrl+Shift+P also prints, while P alone does
                // nothing.
                if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
                {
                    PrintAction(null);
                }

            }

        }

	    private void Close()
		{
			var handler = OnRequestClose;
			handler?.Invoke(this, new EventArgs());
		}

		private void CloseAction(object obj)
		{
			Close();
		}

        private void PrintAction(object obj)
        {
            PrintDialog printDialog = new PrintDialog();

            // ShowDialog returns a nullable bool, so a cancelled or null result skips printing.
            if (printDialog.ShowDialog() == true)
            {

                var doc = new FlowDocument();

                // The range covers the whole empty document, so Load fills it with the RTF
                // content.
                TextRange textRange = new TextRange(doc.ContentStart, doc.ContentEnd);
                using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(ResourceNameTermsOfService))

                {

                    if (stream != null) textRange.Load(stream, DataFormats.Rtf);


                }

                DocumentPaginator paginator = ((IDocumentPaginatorSource)doc).DocumentPaginator;

                // The second argument becomes the print job description.
                printDialog.PrintDocument(paginator, CleanMyPC.App.CurrentApp.Locale.HWTabLicenseAgreementTopText);

            }
        }

    }


}
