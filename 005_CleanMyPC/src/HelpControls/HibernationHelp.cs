using System.Windows.Controls;

namespace CleanMyPC.HelpControls
{
    /// <summary>
    /// The help panel of the Hibernation screen, shown in the screen's help expander. Its look comes from
    /// the theme; it holds no logic.
    /// </summary>
    public class HibernationHelp : UserControl
    {
    }
}
