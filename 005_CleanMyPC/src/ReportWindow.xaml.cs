using System;
using DevMateKit.DMFeedback.API;
using CleanMyPC.ViewModel;
using Alvario.Infrastructure.Base;

namespace CleanMyPC
{
    /// <summary>
    /// The window that sends feedback or a problem report, with the exception that caused it if
    /// any.
    /// </summary>
    public partial class ReportWindow : CleanMyPcWindowBase
    {
        public ReportWindow(FeedbackTypes feedbackType, Exception exception = null)
        {
            InitializeComponent();
            DataContext = new ReportWindowViewModel(this, feedbackType, exception);
        }
    }
}
