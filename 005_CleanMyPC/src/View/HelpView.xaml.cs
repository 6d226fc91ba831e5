/*
 * Help window built on CleanMyPcWindowBase; its constructor only loads the XAML.
 */
using System.Windows;
using Alvario.Infrastructure.Base;

namespace CleanMyPC.View
{
    public partial class HelpView : CleanMyPcWindowBase
    {
        public HelpView()
        {
            InitializeComponent();
        }
    }
}
