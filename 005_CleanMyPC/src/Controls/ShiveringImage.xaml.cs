/*
 * Displays a bitmap that leans toward the mouse by a few pixels and springs back when the mouse
 * leaves. Mouse enter records the entry point and removes any running return animation. Mouse move
 * shifts the control's TranslateTransform toward the pointer once the pointer has reached a
 * quadrant other than the entry one. Mouse leave retargets the first key frames of a storyboard
 * from resources and starts it, and its completion zeroes the offset. The storyboard is looked up
 * only on Loaded, so the leave and enter handlers depend on that having happened first.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;

namespace CleanMyPC.Controls
{
    /// <summary>
    /// Логика взаимодействия для ShiveringImage.xaml
    /// </summary>
    public partial class ShiveringImage : UserControl
    {
        /// <summary>
        /// True from the moment the leave storyboard begins until it completes or a later mouse
        /// enter removes it.
        /// </summary>
        bool _isAnimating;
        /// <summary>
        /// Pointer position at mouse enter, in this control's coordinates. Each move compares its
        /// quadrant with the current one.
        /// </summary>
        Point _entryPoint;
        Storyboard _storyboard;
        /// <summary>
        /// Set once the pointer reaches a quadrant other than the entry one; until then, moves
        /// leave the image where it is. It is reset on every enter.
        /// </summary>
        bool _crossedCenter;

        // Using a DependencyProperty as the backing store for Source.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty SourceProperty =
            DependencyProperty.Register(nameof(Source), typeof(BitmapSource), typeof(ShiveringImage));

        // Using a DependencyProperty as the backing store for Weight.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty WeightProperty =
            DependencyProperty.Register(nameof(Weight), typeof(double), typeof(ShiveringImage), new UIPropertyMetadata(1.0));

        public BitmapSource Source
        {
            get { return (BitmapSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        public double Weight
        {
            get { return (double)GetValue(WeightProperty); }
            set { SetValue(WeightProperty, value); }
        }

        /// <summary>
        /// Largest offset in device-independent pixels. A pointer at an edge normalizes to ±1 and
        /// so moves the image by ±5.
        /// </summary>
        static int _maxAmplitude = 5;

        public ShiveringImage()
        {
            InitializeComponent();
        }

        private void Img_MouseLeave(object sender, MouseEventArgs e)
        {
            var translate = RenderTransform as TranslateTransform;
            if (translate == null)
                return;

            // The first key frame on each axis is retargeted to the current offset times 1.2, so
            // (5, -2.5) becomes (6, -3). Child 0 drives X and child 1 drives Y.
            var newX = translate.X * 1.2;
            var newY = translate.Y * 1.2;
            var storyboardX = (_storyboard.Children[0] as IKeyFrameAnimation);
            if (storyboardX != null)
            {
                var frame = storyboardX.KeyFrames[0] as LinearDoubleKeyFrame;
                if (frame != null)
                {
                    frame.Value = newX;
                }
            }
            var storyboardY = (_storyboard.Children[1] as IKeyFrameAnimation);
            if (storyboardY != null)
            {
                var frame = storyboardY.KeyFrames[0] as LinearDoubleKeyFrame;
                if (frame != null)
                {
                    frame.Value = newY;
                }
            }

            // Started as controllable so that Remove can cancel it on the next mouse enter.
            _storyboard.Begin(this, true);
            _isAnimating = true;
        }

        private void Img_MouseEnter(object sender, MouseEventArgs e)
        {
            _entryPoint = e.GetPosition(this);

            if (_isAnimating)
            {
                // Removing the storyboard releases its animated values, so later moves write the
                // transform directly again.
                _storyboard.Remove(this);
                _isAnimating = false;
            }
            _crossedCenter = false;
        }

        private void Storyboard_Completed(object sender, EventArgs e)
        {
            _isAnimating = false;
            // Puts the offset back at the center once the return animation has finished.
            var translate = RenderTransform as TranslateTransform;
            if (translate != null)
            {
                translate.X = 0;
                translate.Y = 0;
            }
        }

        private void Element_Loaded(object sender, RoutedEventArgs e)
        {
            _storyboard = Resources["AmplitudeStoryboard"] as Storyboard;
        }

        private void Img_MouseMove(object sender, MouseEventArgs e)
        {
            var translate = RenderTransform as TranslateTransform;
            var currentPoint = e.GetPosition(this);

            // Maps control coordinates to -1..1 on each axis, with 0 at the center. For example, X
            // = 75 in a 100-wide control gives 0.5.
            var normalizedCurrentPoint = new Point(2 * currentPoint.X / ActualWidth - 1, 2 * currentPoint.Y / ActualHeight - 1);
            var normalizedEntryPoint = new Point(2 * _entryPoint.X / ActualWidth - 1, 2 * _entryPoint.Y / ActualHeight - 1);

            var currentQuarter = GetPointQuarter(normalizedCurrentPoint);
            var entryQuarter = GetPointQuarter(normalizedEntryPoint);
            // Once set, the flag stays true until the next enter, even if the pointer goes back to
            // the entry quadrant.
            if (currentQuarter != entryQuarter)
            {
                _crossedCenter = true;
            }
            if (translate != null)
            {
                if (_crossedCenter)
                {
                    // The offset is proportional to the pointer position, so normalized (0.5, -1)
                    // gives (2.5, -5).
                    translate.X = normalizedCurrentPoint.X * _maxAmplitude;
                    translate.Y = normalizedCurrentPoint.Y * _maxAmplitude;
                }
            }
        }

        /// <summary>
        /// Y grows downward as in WPF coordinates. Any point lying on an axis, including the exact
        /// center, falls into quadrant 4, as do points with positive X and negative Y.
        /// </summary>
        private int GetPointQuarter(Point c)
        {
            if (c.X > 0 && c.Y > 0)
                return 1;
            if (c.X < 0 && c.Y > 0)
                return 2;
            if (c.X < 0 && c.Y < 0)
                return 3;
            return 4;
        }

        private void Img_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }
    }
}
