// Stand-in for DevMateKit's feedback framework, whose report server is the vendor's and can't be
// had. It keeps the user's unsent form on disk and describes this machine; the program sends its
// reports by its own path, so nothing here contacts a server.
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using DevMateKit.DMFeedback.API.Args;
using DevMateKit.DMFeedback.Data;

namespace DevMateKit.DMFeedback.API
{
    public enum FeedbackTypes
    {
        Feedback,
        BugReport,
        SupportRequest,
        Assistance,
        SpotIssueSilentStop,
        Problem,
        Suggestion,
        IdeaOfFeature,
        Bug = BugReport
    }

    public class FeedbackFramework
    {
        private static readonly string FormPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DevMateKit", "FeedbackForm.xml");

        public event EventHandler<SendFeedbackCompletedEventArgs> SendReportCompleted;

        /// <summary>
        /// The framework never has a send in flight, so there is nothing to stop and no completion
        /// to report.
        /// </summary>
        public void CancelSendingFeedback()
        {
        }

        public string LoadPreferences()
        {
            return string.Empty;
        }

        public string LoadLogs()
        {
            return string.Empty;
        }

        public string LoadSystemInfo()
        {
            return "OS: " + Environment.OSVersion + Environment.NewLine + "CLR: " + Environment.Version;
        }

        /// <summary>
        /// The form saved last, or an empty one when none was saved or it can't be read.
        /// </summary>
        public FeedbackFormData LoadForm()
        {
            try
            {
                using (FileStream stream = File.OpenRead(FormPath))
                {
                    return (FeedbackFormData)new XmlSerializer(typeof(FeedbackFormData)).Deserialize(stream);
                }
            }
            catch (Exception)
            {
                return new FeedbackFormData { IsSuccessful = true };
            }
        }

        public void SaveForm(FeedbackFormData form)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(FormPath));
            using (FileStream stream = File.Create(FormPath))
            {
                new XmlSerializer(typeof(FeedbackFormData)).Serialize(stream, form);
            }
        }
    }
}

namespace DevMateKit.DMFeedback.API.Args
{
    public class SendFeedbackCompletedEventArgs : EventArgs
    {
        public SendFeedbackCompletedEventArgs(bool successful)
        {
            Successful = successful;
        }

        public bool Successful { get; }
    }
}

namespace DevMateKit.DMFeedback.Data
{
    /// <summary>
    /// A feedback form as the user left it.
    /// </summary>
    public class FeedbackFormData
    {
        public string UserName { get; set; }

        public string UserEmail { get; set; }

        public string Description { get; set; }

        public int Rating { get; set; }

        public int FeedbackType { get; set; }

        public List<string> AttachedFiles { get; set; }

        public bool IsSuccessful { get; set; }

        public bool IsFromClose { get; set; }

        public bool SendAnonymousInfo { get; set; }
    }
}
