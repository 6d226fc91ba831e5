/*
 * Implements a close button whose pressed state follows the usual button gesture. Pressing the
 * left button over borderClose captures the mouse and sets IsPressed. Moving while captured turns
 * IsPressed on or off as the pointer leaves or re-enters the border's bounds. Releasing the button
 * raises the bubbling Click routed event only if IsPressed still holds. Losing capture, including
 * the release done by the button-up handler, clears IsPressed, so no pressed state outlives a
 * gesture.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Input;

namespace SecureEraseDropAgent.Controls
{
    /// <summary>
    /// Interaction logic for CloseButton.xaml
    /// </summary>
    public partial class CloseButton : UserControl
    {
        public CloseButton()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Registered as bubbling, so a handler on any ancestor element can catch the Click raised
        /// by this control.
        /// </summary>
        public static readonly RoutedEvent ClickEvent = EventManager.RegisterRoutedEvent(
            "Click", RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(CloseButton));

        public static readonly DependencyProperty ButtonBorderBrushProperty =
            DependencyProperty.Register("ButtonBorderBrush", typeof(Brush), typeof(CloseButton),
            new UIPropertyMetadata(null));
        /// <summary>
        /// Written only through SetIsPressed; false is both the registered default and the value
        /// that ClearValue restores.
        /// </summary>
        public static readonly DependencyProperty IsPressedProperty =
            DependencyProperty.Register("IsPressed", typeof(bool), typeof(CloseButton),
            new UIPropertyMetadata(false));

        public event RoutedEventHandler Click
        {
            add { AddHandler(ClickEvent, value); }
            remove { RemoveHandler(ClickEvent, value); }
        }

        void RaiseClickEvent()
        {
            RoutedEventArgs newEventArgs = new RoutedEventArgs(ClickEvent, this);
            RaiseEvent(newEventArgs);
        }

        public Brush ButtonBorderBrush
        {
            get { return (Brush)GetValue(ButtonBorderBrushProperty); }
            set { SetValue(ButtonBorderBrushProperty, value); }
        }

        public bool IsPressed
        {
            get { return (bool)GetValue(IsPressedProperty); }
            set { SetValue(IsPressedProperty, value); }
        }

        private void borderClose_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Capture keeps move and button-up events coming to borderClose after the pointer
            // leaves it, which UpdateIsPressed and the button-up handler rely on.
            var captured = borderClose.CaptureMouse();
            if (borderClose.IsMouseCaptured)
            {
                if (e.ButtonState == MouseButtonState.Pressed)
                {
                    if (!IsPressed)
                    {
                        SetIsPressed(true);
                    }
                }
                else
                {
                    borderClose.ReleaseMouseCapture();
                }
            }
        }

        private void borderClose_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            // Read before releasing capture: ReleaseMouseCapture raises LostMouseCapture
            // synchronously, and that handler clears IsPressed, so reading afterwards would always
            // give false and Click would never fire.
            var isPressed = IsPressed;
            if (borderClose.IsMouseCaptured)
                borderClose.ReleaseMouseCapture();
            if (isPressed)
                RaiseClickEvent();
        }

        void SetIsPressed(bool pressed)
        {
            // Clearing rather than setting false removes the local value, so the registered
            // default, false, applies again.
            if (pressed)
                this.SetValue(IsPressedProperty, pressed);
            else
                this.ClearValue(IsPressedProperty);
        }

        private void borderClose_LostMouseCapture(object sender, MouseEventArgs e)
        {
            // Only capture lost by borderClose itself resets the pressed state; events bubbled up
            // from child elements are ignored.
            if (e.OriginalSource == borderClose)
            {
                if (this.IsKeyboardFocused)
                {
                    Keyboard.Focus(null);
                }
                SetIsPressed(false);
            }
        }

        private void borderClose_MouseMove(object sender, MouseEventArgs e)
        {
            if (borderClose.IsMouseCaptured)
            {
                if (e.LeftButton == MouseButtonState.Pressed)
                {
                    UpdateIsPressed(e);
                    e.Handled = true;
                }
            }
        }

        void UpdateIsPressed(MouseEventArgs e)
        {
            Point pos = e.GetPosition(borderClose);
            // Both edges count as inside; e.g. on a 20 by 20 border, a pointer at (20, 0) keeps
            // the press, while one at (20.5, 0) clears it.
            if (pos.X >= 0.0 && pos.X <= borderClose.ActualWidth &&
                pos.Y >= 0.0 && pos.Y <= borderClose.ActualHeight)
            {
                if (!IsPressed)
                    SetIsPressed(true);
            }
            else
            {
                if (IsPressed)
                    SetIsPressed(false);
            }
        }
    }
}
