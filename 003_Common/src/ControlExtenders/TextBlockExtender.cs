/*
 * Defines an attached string property whose changes rebuild a TextBlock's inlines from a XAML
 * fragment. The change handler wraps the new text in a Span root, parses it with XamlReader and
 * adds the parsed Span as the only inline. If parsing fails in any way, the text is shown as plain
 * Text instead. Setting the property on anything other than a TextBlock has no effect.
 */
namespace Common.ControlExtenders
{
    using System;
    using System.IO;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Documents;
    using System.Windows.Markup;

    public class TextBlockExtender
    {
        public TextBlockExtender() : base()
        {
        }
        #region Dependency Objects
        public static readonly DependencyProperty TextForInlinesProperty =
              DependencyProperty.RegisterAttached("TextForInlines", typeof(string),
              typeof(TextBlockExtender), new PropertyMetadata(string.Empty, OnTextForInlinesChanged));
        #endregion

        #region Dependency Object Member Functions
        public static string GetTextForInlines(DependencyObject obj)
        {
            return (string)obj.GetValue(TextForInlinesProperty);
        }

        public static void SetTextForInlines(DependencyObject obj, string value)
        {
            obj.SetValue(TextForInlinesProperty, value);
        }
        #endregion

        #region Dependency Object Change Events
        private static void OnTextForInlinesChanged(DependencyObject sender,
                                DependencyPropertyChangedEventArgs e)
        {
            var subjectObj = sender as TextBlock;

            if (subjectObj != null)
            {
                // A null new value leaves the current inlines untouched, because the clearing step
                // below is never reached.
                if (e.NewValue != null)
                {
                    var newValue = (string)e.NewValue;
                    var oldValue = (string)e.OldValue;

                    OnTextForInlinesChanged(subjectObj, newValue, oldValue);
                }
            }
        }

        private static void OnTextForInlinesChanged(TextBlock sender, string newValue, string oldValue)
        {
            // The old inlines are cleared before parsing, so a failed parse leaves only the
            // plain-text fallback and nothing from the previous value.
            sender.Inlines.Clear();

            try
            {
                // The replacement is case-sensitive and hits every occurrence, in attributes and
                // in ordinary text alike: style="x" becomes COCO_STYLE="x", while Style is left as
                // it is. The catch block below shows this replaced string.
                newValue = newValue.Replace("style", "COCO_STYLE");

                var inlinesFromXaml = new ParserContext();

                // This maps the default prefix in the parser context. The presentation namespace
                // is still declared on the Span root below, so elements in the fragment such as
                // Bold resolve against it.
                inlinesFromXaml.XmlnsDictionary[string.Empty] = "";

                // For example, "Hi <Bold>you</Bold>" becomes a Span with that content inside it.
                // xml:space="preserve" keeps the spaces between runs.
                string completeXaml = "<Span xml:space=\"preserve\" " +
                                        "xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\">" +
                                        newValue + "</Span>";

                using (var inlineStream = new MemoryStream())
                using (var inlineStreamWriter = new StreamWriter(inlineStream))
                {
                    inlineStreamWriter.Write(completeXaml);
                    inlineStreamWriter.Flush();
                    // The writer leaves the stream positioned at its end, so it has to be rewound
                    // before XamlReader can read anything from it.
                    inlineStream.Position = 0;

                    var objFromXaml = XamlReader.Load(inlineStream, inlinesFromXaml) as Span;

                    // The loaded root Span is added only when the markup parsed to a Span.
                    if (objFromXaml != null)
                    {
                        sender.Inlines.Add(objFromXaml);
                    }
                }
            }
            catch
            {
                // Any exception, such as malformed markup or an unknown element, falls back to
                // showing the string as raw text.
                sender.Text = newValue;
            }
        }
        #endregion
    }
}
