/*
 * User control whose text and shadow appearance is exposed as dependency properties, with defaults
 * of black text, a white shadow at full opacity, a shift of 1, no decoration and no wrapping. When
 * its template is applied, it looks up the template parts PART_Text and PART_Shadow and gives them
 * z-indexes so that the text layer is drawn above the shadow layer.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace CleanMyPC.Controls
{
    /// <summary>
    /// Interaction logic for CleanMyPCLabel.xaml
    /// </summary>
    public partial class CleanMyPCLabel : UserControl
    {
        public static readonly DependencyProperty TextColorProperty =
            DependencyProperty.Register("TextColor", typeof(Brush), typeof(CleanMyPCLabel),
                                        new PropertyMetadata(Brushes.Black));
        public static readonly DependencyProperty ShadowColorProperty =
            DependencyProperty.Register("ShadowColor", typeof(Brush), typeof(CleanMyPCLabel),
                                        new PropertyMetadata(Brushes.White));
        public static readonly DependencyProperty ShadowOpacityProperty =
            DependencyProperty.Register("ShadowOpacity", typeof(double), typeof(CleanMyPCLabel),
                                        new FrameworkPropertyMetadata((double)1));
        public static readonly DependencyProperty ShiftProperty =
            DependencyProperty.Register("Shift", typeof(int), typeof(CleanMyPCLabel),
                                        new PropertyMetadata(1));
        public static readonly DependencyProperty TextDecorationProperty =
            DependencyProperty.Register("TextDecoration", typeof(TextDecorationCollection), typeof(CleanMyPCLabel),
                                        new UIPropertyMetadata(null));
        public static readonly DependencyProperty TextWrappingProperty =
            DependencyProperty.Register("TextWrapping", typeof(TextWrapping), typeof(CleanMyPCLabel),
                                        new PropertyMetadata(TextWrapping.NoWrap));

        public CleanMyPCLabel()
        {
            InitializeComponent();
        }

        #region Public Properties

        public Brush TextColor
        {
            get
            {
                // The as cast returns null rather than throwing if the stored value is not a
                // Brush.
                return GetValue(TextColorProperty) as Brush;
            }
            set
            {
                SetValue(TextColorProperty, value);
            }
        }

        public Brush ShadowColor
        {
            get
            {
                return GetValue(ShadowColorProperty) as Brush;
            }
            set
            {
                SetValue(ShadowColorProperty, value);
            }
        }

        public double ShadowOpacity
        {
            get
            {
                return (double)GetValue(ShadowOpacityProperty);
            }
            set
            {
                SetValue(ShadowOpacityProperty, value);
            }
        }

        public int Shift
        {
            get
            {
                return (int)GetValue(ShiftProperty);
            }
            set
            {
                SetValue(ShiftProperty, value);
            }
        }

        public TextDecorationCollection TextDecoration
        {
            get
            {
                return (TextDecorationCollection)GetValue(TextDecorationProperty);
            }
            set
            {
                SetValue(TextDecorationProperty, value);
            }
        }

        public TextWrapping TextWrapping
        {
            get
            {
                return (TextWrapping)GetValue(TextWrappingProperty);
            }
            set
            {
                SetValue(TextWrappingProperty, value);
            }
        }

        public double OldWidth = 0;
        #endregion

        #region Overriden Methods

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            // FindName returns null when the template has no part of that name, so each part is
            // checked on its own below.
            TextBlock text = this.Template.FindName("PART_Text", this) as TextBlock;
            TextBlock shadow = this.Template.FindName("PART_Shadow", this) as TextBlock;

            // Any exception raised while setting the z-indexes is caught and discarded, so
            // template application carries on.
            try
            {
                if (text != null)
                {
                    // When both parts sit in the same panel, the higher z-index draws on top, so
                    // 99 over 90 keeps the text above its shadow whatever order the template
                    // declares them in.
                    System.Windows.Controls.Panel.SetZIndex(text, 99);
                }
                if (shadow != null)
                {
                    System.Windows.Controls.Panel.SetZIndex(shadow, 90);
                }
            }
            catch
            {
            }
        }
        #endregion
    }
}
