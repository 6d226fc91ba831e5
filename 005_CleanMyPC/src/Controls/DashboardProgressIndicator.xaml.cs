/*
 * User control that shows progress by shifting its Image element upward in whole steps. Each
 * change to ImageSource, Step or Value recomputes the step count from Value divided by Step and
 * moves the image up by 74 units per step.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;

namespace CleanMyPC.Controls
{
    /// <summary>
    /// Interaction logic for DashboardProgressIndicator.xaml
    /// </summary>
    public partial class DashboardProgressIndicator : UserControl
    {
        #region Fields

        public static readonly DependencyProperty ImageSourceProperty = DependencyProperty.Register("ImageSource", typeof(BitmapSource), typeof(DashboardProgressIndicator), new PropertyMetadata(ImageSourceChanged));
        public static readonly DependencyProperty StepProperty = DependencyProperty.Register("Step", typeof(double), typeof(DashboardProgressIndicator), new PropertyMetadata(StepChanged));
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(double), typeof(DashboardProgressIndicator), new PropertyMetadata(ValueChanged));

        #endregion

        #region Constructors

        public DashboardProgressIndicator()
        {
            InitializeComponent();
        }

        #endregion

        #region Properites

        public BitmapSource ImageSource
        {
            get
            {
                return GetValue(ImageSourceProperty) as BitmapSource;
            }
            set
            {
                SetValue(ImageSourceProperty, value);
            }
        }

        public double Step
        {
            get
            {
                return (double)GetValue(StepProperty);
            }
            set
            {
                SetValue(StepProperty, value);
            }
        }

        public double Value
        {
            get
            {
                return (double)GetValue(ValueProperty);
            }
            set
            {
                SetValue(ValueProperty, value);
            }
        }

        #endregion

        #region Event Handlers

        private static void ImageSourceChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // This callback does not assign the image source; it only recomputes the margin.
            SetProgressImage(d);
        }

        private static void StepChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SetProgressImage(d);
        }

        private static void ValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            SetProgressImage(d);
        }

        private static void SetProgressImage(DependencyObject d)
        {
            // The callbacks are shared static handlers, so the sender is checked to be this
            // control type before use.
            DashboardProgressIndicator cmpInstance = d as DashboardProgressIndicator;
            if(cmpInstance != null)
            {
                // Floor gives a whole step count: Value 35 with Step 10 gives 3. Step must be
                // nonzero, because at its default of 0 the division yields infinity or NaN rather
                // than a usable count.
                int imageOffset = (int)Math.Floor(cmpInstance.Value / cmpInstance.Step);

                // A negative top margin moves the image up, so a count of 3 gives a top margin of
                // -222, with 1 unit kept at each side.
                cmpInstance.Image.Margin = new Thickness(1, -74 * imageOffset, 1, 0);
            }
        }

        #endregion
    }
}
