using System.IO;
using System.Windows;
using System.Windows.Annotations.Storage;
using System.Windows.Annotations;
using System.Windows.Markup;
using Alvario.Infrastructure.Base;
using System.Windows.Controls;
using System.Windows.Documents;
using CleanMyPC.ViewModel.HelpControls;
using Color = System.Windows.Media.Color;

namespace CleanMyPC.View
{
    public partial class TermsOfServiceView : CleanMyPcWindowBase
    {
        /// <summary>
        /// The opener sets the view model after construction, so the text is loaded once the window
        /// is loaded.
        /// </summary>
        public TermsOfServiceView()
        {
            InitializeComponent();
            Loaded += (sender, e) => LoadTermsText();
        }

        /// <summary>
        /// Shows the RTF embedded under the view model's resource name; a missing resource leaves
        /// the text empty, as printing does.
        /// </summary>
        private void LoadTermsText()
        {
            if (DataContext is not TermsOfServiceViewModel viewModel)
            {
                return;
            }

            using (Stream stream = typeof(TermsOfServiceView).Assembly.GetManifestResourceStream(viewModel.ResourceNameTermsOfService))
            {
                if (stream != null)
                {
                    new TextRange(TermsText.Document.ContentStart, TermsText.Document.ContentEnd).Load(stream, DataFormats.Rtf);
                }
            }
        }
    }

}
