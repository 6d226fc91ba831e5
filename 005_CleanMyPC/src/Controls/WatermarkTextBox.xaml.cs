/*
 * A TextBox with watermark text and brush properties, a separate two-way RealText property, and
 * key and focus hooks. Every change to RealText goes through RealtextChanged, which raises
 * RealTextChached for non-null text and sets ShowCleanButton. Enter runs EnterKeyDownCommand and
 * raises EnterPressed. Escape and ClearAllTextCommand both empty RealText. Selection changes copy
 * the caret position into RealCaretIndex.
 */
using Alvario.Infrastructure.Base;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace CleanMyPC.Controls
{
    /// <summary>
    /// Логика взаимодействия для WatermarkTextBox.xaml
    /// </summary>
    public partial class WatermarkTextBox : TextBox
    {
        public static readonly DependencyProperty WaterMarkTextProperty = DependencyProperty.Register(nameof(WaterMarkText), typeof(string), typeof(WatermarkTextBox), new UIPropertyMetadata(string.Empty));

        /// <summary>
        /// Binds two-way by default, so clearing through Escape or the clear command also empties
        /// the bound source. Every change runs RealtextChanged.
        /// </summary>
        public static readonly DependencyProperty RealTextProperty = DependencyProperty.Register(nameof(RealText), typeof(string), typeof(WatermarkTextBox), new FrameworkPropertyMetadata
            (
            string.Empty,
            FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
            new PropertyChangedCallback(RealtextChanged)
            ));

        /// <summary>
        /// Raised after EnterKeyDownCommand on every Return key press.
        /// </summary>
        public event EventHandler<EventArgs> EnterPressed;

        public static readonly DependencyProperty EnterKeyDownCommandProperty =
            DependencyProperty.Register(nameof(EnterKeyDownCommand), typeof(ICommand), typeof(WatermarkTextBox), new PropertyMetadata(null));

        public ICommand EnterKeyDownCommand
        {
            get { return (ICommand)GetValue(EnterKeyDownCommandProperty); }
            set { SetValue(EnterKeyDownCommandProperty, value); }
        }

        public static readonly DependencyProperty LostFocusCommandProperty =
            DependencyProperty.Register(nameof(LostFocusCommand), typeof(ICommand), typeof(WatermarkTextBox), new PropertyMetadata(null));

        public ICommand LostFocusCommand
        {
            get { return (ICommand)GetValue(LostFocusCommandProperty); }
            set { SetValue(LostFocusCommandProperty, value); }
        }

        /// <summary>
        /// Copies CaretIndex on each selection change. Setting it does not move the caret.
        /// </summary>
        public static readonly DependencyProperty RealCaretIndexProperty =
            DependencyProperty.Register(nameof(RealCaretIndex), typeof(int), typeof(WatermarkTextBox), new PropertyMetadata(0));

        /// <summary>
        /// A plain property assigned in the constructor, so bindings are not notified if it is
        /// replaced.
        /// </summary>
        public ICommand ClearAllTextCommand { get; set; }

        public int RealCaretIndex
        {
            get { return (int)GetValue(RealCaretIndexProperty); }
            set { SetValue(RealCaretIndexProperty, value); }
        }

        public string RealText
        {
            get { return (string)GetValue(RealTextProperty); }
            set { SetValue(RealTextProperty, value); }
        }

        public static readonly DependencyProperty RealTextForegroundProperty = DependencyProperty.Register(nameof(RealTextForeground), typeof(Brush), typeof(WatermarkTextBox), new UIPropertyMetadata(Brushes.Black));

        public Brush RealTextForeground
        {
            get { return (Brush)GetValue(RealTextForegroundProperty); }
            set { SetValue(RealTextForegroundProperty, value); }
        }

        public static readonly DependencyProperty WaterMarkForegroundProperty = DependencyProperty.Register(nameof(WaterMarkForeground), typeof(Brush), typeof(WatermarkTextBox), new UIPropertyMetadata(Brushes.Gray));

        public Brush WaterMarkForeground
        {
            get { return (Brush)GetValue(WaterMarkForegroundProperty); }
            set { SetValue(WaterMarkForegroundProperty, value); }
        }

        public string WaterMarkText
        {
            get { return (string)GetValue(WaterMarkTextProperty); }
            set { SetValue(WaterMarkTextProperty, value); }
        }

        public static readonly DependencyProperty ShowCleanButtonProperty = DependencyProperty.Register( nameof(ShowCleanButton), typeof(bool), typeof(WatermarkTextBox), new UIPropertyMetadata(false));

        public bool ShowCleanButton
        {
            get { return (bool)GetValue(ShowCleanButtonProperty); }
            set { SetValue(ShowCleanButtonProperty, value); }
        }

        /// <summary>
        /// Raised with the new text each time RealText changes to a non-null value.
        /// </summary>
        public event EventHandler<StringEventArgs> RealTextChached;

        public WatermarkTextBox()
        {
            InitializeComponent();

            // The command can always execute. It ignores its parameter and empties RealText.
            ClearAllTextCommand = new CommandModel(ClearAllText, parameter => true);
        }

        private static void RealtextChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            WatermarkTextBox control = sender as WatermarkTextBox;
           
            if (control != null)
            {
                // A null value skips the event but still reaches the button update below.
                if (e.NewValue != null)
                {
                    string text = (string)e.NewValue;
                    control.OnRealTextChached(text);
                }
            }
            
            if (control != null)
            {
                // IsNullOrEmpty covers both null and "", so clearing the text hides the button,
                // while a value such as "a" shows it.
                control.ShowCleanButton = !string.IsNullOrEmpty((string)e.NewValue);
            }

        }

        private void ClearAllText(object parameter)
        {
            RealText = string.Empty;
        }

        private void Element_KeyDown(object sender, KeyEventArgs e)
        {
            // On Return, the command runs with the event's sender as parameter, then EnterPressed
            // is raised. The event fires even when no command is set.
            if (e.Key == Key.Return)
            {
                if (EnterKeyDownCommand != null)
                {
                    EnterKeyDownCommand.Execute(sender);
                }

                RaiseEnterPressed();
            }

            // Escape empties RealText. Through the change callback, this hides the clean button
            // and raises RealTextChached with "".
            if (e.Key == Key.Escape)
            {
                RealText = string.Empty;
            }
        }

        private void OnRealTextChached(string text)
        {
            RealTextChached?.Invoke(this, new StringEventArgs(text));
        }

        private void RaiseEnterPressed()
        {
            EnterPressed?.Invoke(this, EventArgs.Empty);
        }

        private void WatermarkTextBox_OnLostFocus(object sender, RoutedEventArgs e)
        {
            if (LostFocusCommand != null)
            {
                // Runs with the event's sender as parameter. Nothing happens when no command is
                // set.
                LostFocusCommand.Execute(sender);
            }
        }

        private void WatermarkTextBox_OnSelectionChanged(object sender, RoutedEventArgs e)
        {
            // Keeps RealCaretIndex in step with the caret, because TextBox.CaretIndex is a plain
            // property that cannot be bound.
            RealCaretIndex = CaretIndex;
        }
    }

    /// <summary>
    /// Carries the new RealText value to RealTextChached handlers.
    /// </summary>
    public class StringEventArgs : EventArgs
    {
        public StringEventArgs(string text)
        {
            Text = text;
        }

        public string Text { get; set; }
    }
}
