/*
 * Makes two eye elements on a canvas follow the mouse pointer across the application's main
 * window. The constructor records each eye's resting canvas position, then subscribes to the main
 * window's MouseMove and to the control's own IsVisibleChanged. Each mouse move offsets both eyes
 * from their resting points in proportion to the pointer's distance from the monitor's center. The
 * visibility handler toggles a shared flag, so moves are ignored while the control is hidden. Any
 * exception in these handlers is swallowed, which leaves the eyes where they were.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace CleanMyPC.Controls.Halloween
{
    public partial class HalloweenMonitor
    {
        /// <summary>
        /// Scale of the eye offset: an eye moves this many units along an axis when the pointer's
        /// distance from the monitor center equals the center's own coordinate in the window.
        /// </summary>
        private const int EyeMaxDelta = 8;

        /// <summary>
        /// Resting positions, read once; each move sets absolute positions from these, so offsets
        /// never accumulate.
        /// </summary>
        private Point leftEyeCenter;
        private Point rightEyeCenter;
        /// <summary>
        /// Stays false unless the constructor reaches the subscription, then tracks IsVisible.
        /// </summary>
        private bool shouldHandleMouseMove;

        public HalloweenMonitor()
        {
            InitializeComponent();

            // With no main window yet, no coordinates are read and no handlers are attached, so
            // the eyes stay still.
            if (Application.Current.MainWindow is null)
            {
                return;
            }
            InitializeEyeCoordinates();

            shouldHandleMouseMove = true;
            Application.Current.MainWindow.MouseMove += MainWindowMouseMove;
            IsVisibleChanged += HalloweenMonitorVisibilityChanged;
        }

        private void MainWindowMouseMove(Object sender, MouseEventArgs e)
        {
            if (!shouldHandleMouseMove)
            {
                return;
            }

            try
            {
                Window mainWindow = Application.Current.MainWindow;
                if (mainWindow is null)
                {
                    return;
                }

                // Get the position of monitor's center
                Point monitorPosition = TransformToAncestor(mainWindow).Transform(new Point(0, 0));
                // Moving from the control's top-left to its middle gives the monitor's center in
                // window coordinates.
                monitorPosition.X += ActualWidth / 2;
                monitorPosition.Y += ActualHeight / 2;

                // Get the position of mouse
                Point position = e.GetPosition(this);
                // Turns the pointer position into an offset from the monitor's own center.
                position.X -= ActualWidth / 2;
                position.Y -= ActualHeight / 2;

                // Get the relation of displacement and normalize it
                Double newXLeftEye = position.X / monitorPosition.X * EyeMaxDelta;
                // Example: center at (200, 100), pointer 100 right and 50 below it gives 100/200*8
                // = 4 and 50/100*8 = 4.
                Double newYLeftEye = position.Y / monitorPosition.Y * EyeMaxDelta;

                // The right eye uses the same formula, so both eyes shift identically.
                Double newXRightEye = position.X / monitorPosition.X * EyeMaxDelta;
                Double newYRightEye = position.Y / monitorPosition.Y * EyeMaxDelta;

                Canvas.SetLeft(LeftEye, leftEyeCenter.X + newXLeftEye);
                Canvas.SetTop(LeftEye, leftEyeCenter.Y + newYLeftEye);

                Canvas.SetLeft(RightEye, rightEyeCenter.X + newXRightEye);
                Canvas.SetTop(RightEye, rightEyeCenter.Y + newYRightEye);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Get the position of the eyes for position calculation (relative to their canvas)
        /// </summary>
        private void InitializeEyeCoordinates()
        {
            try
            {
                leftEyeCenter = new Point((Double)LeftEye.GetValue(Canvas.LeftProperty), (Double)LeftEye.GetValue(Canvas.TopProperty));

                rightEyeCenter = new Point((Double)RightEye.GetValue(Canvas.LeftProperty), (Double)RightEye.GetValue(Canvas.TopProperty));
            }
            catch
            {
            }
        }

        // Allow or not mouse callback cycle if the control is visible or not
        private void HalloweenMonitorVisibilityChanged(Object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                // NewValue carries the new IsVisible value.
                Boolean handleMouseMove = (Boolean)e.NewValue;

                shouldHandleMouseMove = handleMouseMove;
            }
            catch
            {
            }
        }
    }
}
