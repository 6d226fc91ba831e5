// Stand-in for DevMateKit's update framework, which asks the vendor's update server and can't be
// had. There is no update feed here, so a check reports that no update could be found, and no
// download or install is ever started.
using System;
using System.Collections.Generic;
using DevMateKit.DMUpdates.API.Args;
using DevMateKit.DMUpdates.RSS;

namespace DevMateKit.DMUpdates.API
{
    public enum UpdateCheckResults
    {
        UpdateFound,
        UpdateNotAvailable,
        NoInternetConnection,
        ServerError,
        FailedToFindUpdates
    }

    /// <summary>
    /// Settings the update window and the updater share.
    /// </summary>
    public static class DMUpdatesFrameworkSettings
    {
        public static bool CheckForUpdatesAutomatically { get; set; }

        public static string UpdateArguments { get; set; }

        public static Action ActionBeforeStartUpdater { get; set; }
    }

    public class UpdatesFramework
    {
        public event EventHandler<UpdateCheckCompletedEventArgs> CheckUpdateCompleted;

        public event EventHandler<ReleaseNotesDownloadCompletedEventArgs> ReleaseNotesDownloadCompleted;

        public event EventHandler<DownloadCompletedEventArgs> DownloadCompleted;

        public event EventHandler<DownloadCanceldEventArgs> DownloadCanceled;

        public event EventHandler<DownloadProgressEventArgs> DownloadProgressChanged;

        public void CheckUpdates()
        {
            CheckUpdateCompleted?.Invoke(this, new UpdateCheckCompletedEventArgs(UpdateCheckResults.FailedToFindUpdates, null));
        }

        /// <summary>
        /// The notes come back empty, so the caller falls back to the feed's link.
        /// </summary>
        public void DownloadReleaseNotes(string link)
        {
            ReleaseNotesDownloadCompleted?.Invoke(this, new ReleaseNotesDownloadCompletedEventArgs(string.Empty));
        }

        /// <summary>
        /// Nothing can be downloaded, so the download ends at once as not valid.
        /// </summary>
        public void DownloadUpdate(XMLRss rss)
        {
            DownloadCompleted?.Invoke(this, new DownloadCompletedEventArgs(false));
        }

        public void CancelUpdate()
        {
            DownloadCanceled?.Invoke(this, new DownloadCanceldEventArgs());
        }

        public bool InstallUpdate()
        {
            return false;
        }

        public bool IsGuest()
        {
            return false;
        }

        public void SaveSkipThisVersion(XMLRss rss)
        {
        }
    }
}

namespace DevMateKit.DMUpdates.API.Args
{
    public class UpdateCheckCompletedEventArgs : EventArgs
    {
        public UpdateCheckCompletedEventArgs(UpdateCheckResults reason, XMLRss finalUpdateRss)
        {
            Reason = reason;
            FinalUpdateRss = finalUpdateRss;
        }

        public UpdateCheckResults Reason { get; }

        public XMLRss FinalUpdateRss { get; }
    }

    public class ReleaseNotesDownloadCompletedEventArgs : EventArgs
    {
        public ReleaseNotesDownloadCompletedEventArgs(string html)
        {
            HTML = html;
        }

        public string HTML { get; }
    }

    public class DownloadCompletedEventArgs : EventArgs
    {
        public DownloadCompletedEventArgs(bool isValid)
        {
            IsValid = isValid;
        }

        public bool IsValid { get; }
    }

    public class DownloadCanceldEventArgs : EventArgs
    {
    }

    public class DownloadProgressEventArgs : EventArgs
    {
        public DownloadProgressEventArgs(double percent)
        {
            Percent = percent;
        }

        public double Percent { get; }
    }
}

namespace DevMateKit.DMUpdates.RSS
{
    /// <summary>
    /// An update feed: its title and its releases, newest first.
    /// </summary>
    public class XMLRss
    {
        public string Title { get; set; }

        public List<XMLRssItem> Items { get; set; } = new List<XMLRssItem>();
    }

    public class XMLRssItem
    {
        public string Title { get; set; }

        public string Link { get; set; }

        public string ReleaseNotesLink { get; set; }

        public string RealVersion { get; set; }
    }
}
