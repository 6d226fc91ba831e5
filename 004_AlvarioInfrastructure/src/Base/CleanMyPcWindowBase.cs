using System;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Alvario.Infrastructure.Base
{
    /// <summary>
    /// Base of the program's windows: it records which application window it is, and formats text
    /// with links for text blocks.
    /// </summary>
    public class CleanMyPcWindowBase : Window
    {
        private static readonly Regex LinkPattern = new Regex(@"https?://\S+", RegexOptions.IgnoreCase);

        public WindowIndexType ApplicationWindowIndex { get; set; }

        /// <summary>
        /// Whether the window is busy with an operation; a window that runs one says so.
        /// </summary>
        public virtual bool IsInProgress
        {
            get { return false; }
        }

        /// <summary>
        /// Adds the text to the block as runs, each web address in it as a link that opens in the
        /// default browser.
        /// </summary>
        public static void AssignFormattedText(TextBlock textBlock, string text)
        {
            if (textBlock == null || string.IsNullOrEmpty(text))
                return;

            int start = 0;
            foreach (Match match in LinkPattern.Matches(text))
            {
                if (!Uri.TryCreate(match.Value, UriKind.Absolute, out Uri uri))
                    continue;

                if (match.Index > start)
                    textBlock.Inlines.Add(new Run(text.Substring(start, match.Index - start)));

                Hyperlink link = new Hyperlink(new Run(match.Value)) { NavigateUri = uri };
                link.RequestNavigate += (s, e) =>
                {
                    try
                    {
                        Process.Start(e.Uri.AbsoluteUri);
                    }
                    catch
                    {
                    }
                    e.Handled = true;
                };
                textBlock.Inlines.Add(link);
                start = match.Index + match.Length;
            }

            if (start < text.Length)
                textBlock.Inlines.Add(new Run(text.Substring(start)));
        }
    }
}
