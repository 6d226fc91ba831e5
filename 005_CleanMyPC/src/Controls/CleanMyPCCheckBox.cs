using System.Windows;
using System.Windows.Controls;
using Common;

namespace CleanMyPC.Controls
{
    /// <summary>
    /// A check box of a result row: it carries the row's <see cref="ResultInfo"/>, whose Delete
    /// flag the registry screen sets when the box is checked or unchecked.
    /// </summary>
    public class CleanMyPCCheckBox : CheckBox
    {
        public static readonly DependencyProperty TargetResultInfoProperty = DependencyProperty.Register(
            "TargetResultInfo", typeof(ResultInfo), typeof(CleanMyPCCheckBox), new PropertyMetadata(null));

        public ResultInfo TargetResultInfo
        {
            get { return (ResultInfo)GetValue(TargetResultInfoProperty); }
            set { SetValue(TargetResultInfoProperty, value); }
        }
    }
}
