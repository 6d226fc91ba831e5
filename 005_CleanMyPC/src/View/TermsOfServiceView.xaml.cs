using System.Windows;
using System.Windows.Annotations.Storage;
using System.Windows.Annotations;
using System.Windows.Markup;
using Alvario.Infrastructure.Base;
using System.Windows.Controls;
using Color = System.Windows.Media.Color;

namespace CleanMyPC.View
{
    public partial class TermsOfServiceView : CleanMyPcWindowBase
    {
        /// <summary>
        /// No code-behind logic beyond loading the XAML.
        /// </summary>
        public TermsOfServiceView()
        {
            InitializeComponent();
        }
    }

}
