/*
 * Extends the WPF GridViewColumn with values that other code can read: a sort expression string, a
 * resize switch that defaults to true, a content alignment that defaults to Left, and a plain
 * sort-direction flag. Nothing here acts on these values. They are only stored.
 */
using System.Windows;
using System.Windows.Controls;

namespace CleanMyPC.Controls
{
    public class CleanMyPCGridViewColumn : GridViewColumn
    {
        public CleanMyPCGridViewColumn()
        {
            // SortAscending is an ordinary auto-property, so it would otherwise start as false;
            // the constructor makes ascending the default. Because it is not a dependency
            // property, it cannot be a binding target.
            this.SortAscending = true;
	}

        /// <summary>
        /// This is registered without metadata, so SortExpression stays null until it is set.
        /// </summary>
        public static DependencyProperty SortExpressionProperty =
            DependencyProperty.Register("SortExpression", typeof(string), typeof(CleanMyPCGridViewColumn));

        public string SortExpression
        {
            get
            {
                return this.GetValue(SortExpressionProperty) as string;
            }
            set
            {
                this.SetValue(SortExpressionProperty, value);
            }
        }

        /// <summary>
        /// The metadata makes resizing allowed unless a column turns it off.
        /// </summary>
        public static readonly DependencyProperty AllowResizingProperty =
            DependencyProperty.Register("AllowResizing", typeof(bool), typeof(CleanMyPCGridViewColumn), new UIPropertyMetadata(true));

        public bool AllowResizing
        {
            get
            {
                return (bool)GetValue(AllowResizingProperty);
            }
            set
            {
                SetValue(AllowResizingProperty, value);
            }
        }

        public bool SortAscending { get; set; }

        public static readonly DependencyProperty HorizontalContentAlignmentProperty =
        DependencyProperty.Register("HorizontalContentAlignment", typeof(HorizontalAlignment),
        typeof(CleanMyPCGridViewColumn), new UIPropertyMetadata(HorizontalAlignment.Left));

        public HorizontalAlignment HorizontalContentAlignment
        {
            get
            {
                return (HorizontalAlignment)GetValue(HorizontalContentAlignmentProperty);
            }
            set
            {
                SetValue(HorizontalContentAlignmentProperty, value);
            }
        }
    }
}
