using System.Windows.Controls;

namespace CleanMyPC.Controls
{
    /// <summary>
    /// A column of a <see cref="ModernListView"/> that the list sorts by when its header is
    /// clicked: by the item property named in SortExpression, in the direction of SortAscending
    /// (null sorts ascending and is never flipped).
    /// </summary>
    public class ModernGridViewColumn : GridViewColumn
    {
        public string SortExpression { get; set; }

        public bool? SortAscending { get; set; }
    }
}
