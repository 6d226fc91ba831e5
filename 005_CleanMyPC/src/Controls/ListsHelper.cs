namespace CleanMyPC.Controls
{
    /// <summary>
    /// Shared settings of the program's list controls.
    /// </summary>
    public static class ListsHelper
    {
        /// <summary>
        /// How a list fits its columns to the width it has: not at all, by stretching the column
        /// named by StretchedColumnIndex, or by giving every column the same width.
        /// </summary>
        public enum ColumnsAutoResizeMode
        {
            None,
            StretchOne,
            EqualSize
        }
    }
}
