/*
 * View model for an update dialog with three screens chosen by CurrentState: checking, already up
 * to date, and release notes. The constructor wires the commands, hooks the parent window's
 * Closing event and starts an update check at once; if a feed is passed in, release notes are
 * prepared first. When the check completes, the dialog moves to the up-to-date screen, prepares
 * release notes from the found feed, or sets an error. The install command subscribes to the
 * download events and starts the download. On completion the update is installed and the window is
 * closed through the dispatcher. updateRss, updateVersion and updating carry state between these
 * steps.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Input;
using CleanMyPC.Common;
using DevMateKit.DMFramework;
using DevMateKit.DMUpdates.API;
using DevMateKit.DMUpdates.API.Args;
using DevMateKit.DMUpdates.RSS;
using Microsoft.Win32;
using CleanMyPC.Updates.States;
using Alvario.Common;
using Alvario.Infrastructure;
using Alvario.Common.GoogleAnalytics;

namespace CleanMyPC.Updates;

public class DmUpdatesWindowViewModel : ViewModelBase
{
    /// <summary>
    /// Invoked on every closing of the parent window, whatever screen is showing.
    /// </summary>
    private readonly Action close;

    /// <summary>
    /// Invoked only after a successful install, once ActionBeforeStartUpdater has run.
    /// </summary>
    private readonly Action install;

    /// <summary>
    /// Owned by this view model; every check, release-notes download, update download and install
    /// goes through it.
    /// </summary>
    private readonly UpdatesFramework updatesFramework = new();

    /// <summary>
    /// The window passed to the constructor; the commands close it.
    /// </summary>
    private readonly Window parentDmUpdatesWindow;

    /// <summary>
    /// Passed to every analytics event sent here.
    /// </summary>
    private readonly ScreensAnalytics screensAnalytics;

    private bool automaticallyCheck;

    private UpdateStates currentState;

    private bool downloadInProgress;

    private double downloadProgress;

    private string error;

    private bool hasDownloadError;

    private string releaseDescription;

    private string releaseNotes;

    private string releaseNotesLink;

    private Action remindLeter;

    /// <summary>
    /// Guards the ReleaseNotesOpen event so it is sent at most once, even when PrepareReleaseNotes
    /// runs for both the constructor feed and a found update.
    /// </summary>
    private bool sendVersion;

    private bool showMoreInfoButton;

    private string title;

    private string updateDescription;

    /// <summary>
    /// Feed used for download, skip-version and more-info; comes from the constructor or from a
    /// check that found an update.
    /// </summary>
    private XMLRss updateRss;

    /// <summary>
    /// Set only when release notes finish downloading, so events sent before then carry the initial
    /// value.
    /// </summary>
    private string updateVersion = string.Empty;

    /// <summary>
    /// True from an install click until a cancel; decides whether closing on the release-notes
    /// screen logs a cancel event.
    /// </summary>
    private bool updating;

    public bool AutomaticallyCheck
    {
        get => automaticallyCheck;
        set
        {
            automaticallyCheck = value;
            RaisePropertyChanged(nameof(AutomaticallyCheck));
            // Also writes through to the shared framework setting, which the constructor reads
            // back.
            DMUpdatesFrameworkSettings.CheckForUpdatesAutomatically = value;
        }
    }

    public ICommand CheckUpdatesCancelCommand { get; set; }

    public UpdateStates CurrentState
    {
        get => currentState;
        set
        {
            currentState = value;
            RaisePropertyChanged(nameof(CurrentState));
        }
    }

    public bool DownloadInProgress
    {
        get => downloadInProgress;
        set
        {
            downloadInProgress = value;
            RaisePropertyChanged(nameof(DownloadInProgress));
        }
    }

    public double DownloadProgress
    {
        get => downloadProgress;
        set
        {
            downloadProgress = value;
            RaisePropertyChanged(nameof(DownloadProgress));
        }
    }

    public string Error
    {
        get => error;
        set
        {
            error = value;
            RaisePropertyChanged(nameof(Error));
        }
    }

    public bool HasDownloadError
    {
        get => hasDownloadError;
        set
        {
            hasDownloadError = value;
            RaisePropertyChanged(nameof(HasDownloadError));
        }
    }

    /// <summary>
    /// When true, a valid download is cancelled instead of installed.
    /// </summary>
    private bool IsFake { get; }

    public ICommand LatestVersionQuitCommand { get; set; }

    public string ReleaseDescription
    {
        get => releaseDescription;
        set
        {
            releaseDescription = value;
            RaisePropertyChanged(nameof(ReleaseDescription));
        }
    }

    public string ReleaseNotes
    {
        get => releaseNotes;
        set
        {
            releaseNotes = value;
            RaisePropertyChanged(nameof(ReleaseNotes));
        }
    }

    public ICommand ReleaseNotesCancelUpdateCommand { get; set; }

    public ICommand ReleaseNotesCloseCommand { get; set; }

    public ICommand ReleaseNotesInstallUpdateCommand { get; set; }

    public string ReleaseNotesLink
    {
        get => releaseNotesLink;
        set
        {
            releaseNotesLink = value;
            RaisePropertyChanged(nameof(ReleaseNotesLink));
        }
    }

    public ICommand ReleaseNotesMoreInfoCommand { get; set; }

    public ICommand ReleaseNotesSkipVersionCommand { get; set; }

    public bool ShowMoreInfoButton
    {
        get => showMoreInfoButton;
        set
        {
            showMoreInfoButton = value;
            RaisePropertyChanged(nameof(ShowMoreInfoButton));
        }
    }

    public string Title
    {
        get
        {
            // The getter adds the product name in front; setting "2.0" reads back as "CleanMyPC
            // 2.0".
            return "CleanMyPC " + title;
        }
        set
        {
            title = value;
            RaisePropertyChanged(nameof(Title));
        }
    }

    public string UpdateDescription
    {
        get => updateDescription;
        set
        {
            updateDescription = value;
            RaisePropertyChanged(nameof(UpdateDescription));
        }
    }

    /// <summary>
    /// Only devMateActivationWindow and screensAnalytics are required; a non-null xmlRss opens
    /// directly on release notes.
    /// </summary>
    public DmUpdatesWindowViewModel(Window devMateActivationWindow,
        ScreensAnalytics screensAnalytics, XMLRss xmlRss = null, Action close = null,
        Action install = null, Action remindLeter = null, bool isFake = false)
    {
        IsFake = isFake;
        this.screensAnalytics = screensAnalytics;
        sendVersion = false;
        this.close = close;
        this.install = install;
        this.remindLeter = remindLeter;
        updating = false;

        var parentWindow = devMateActivationWindow;
        // Hooked before anything else, so every later close runs the analytics check and the close
        // callback.
        parentWindow.Closing += DevMateActivationWindow_Closing;

        DevMateCmpc.Current.CheckDevMate();
        parentDmUpdatesWindow = parentWindow;
        // The backing field is assigned directly, so the setter's write-back to the framework
        // setting does not run here.
        automaticallyCheck = DMUpdatesFrameworkSettings.CheckForUpdatesAutomatically;
        CheckUpdatesCancelCommand = new DelegateCommand(CheckUpdatesCancel);
        LatestVersionQuitCommand = new DelegateCommand(LatestVersionQuit);
        ReleaseNotesInstallUpdateCommand = new DelegateCommand(ReleaseNotesInstallUpdate);
        ReleaseNotesCancelUpdateCommand = new DelegateCommand(ReleaseNotesCancelUpdate);
        ReleaseNotesCloseCommand = new DelegateCommand(ReleaseNotesClose);
        ReleaseNotesSkipVersionCommand = new DelegateCommand(ReleaseNotesSkipVersion);
        ReleaseNotesMoreInfoCommand = new DelegateCommand(ReleaseNotesMoreInfo);

        if (xmlRss != null)
        {
            CurrentState = UpdateStates.ReleaseNotesState;
            updateRss = xmlRss;
            PrepareReleaseNotes(xmlRss);
        }
        else
        {
            CurrentState = UpdateStates.CheckUpdatesState;
        }

        updatesFramework.CheckUpdateCompleted += UpdatesFrameworkOnCheckUpdateCompleted;
        // The check runs in both branches, and its result can replace the screen: for example,
        // UpdateNotAvailable switches from release notes to LatestVersionState.
        updatesFramework.CheckUpdates();
    }

    private void DevMateActivationWindow_Closing(object sender, System.ComponentModel.CancelEventArgs e)
    {
        // A cancel event is logged only when the window closes on release notes without install
        // having been pressed.
        if (CurrentState == UpdateStates.ReleaseNotesState)
        {
            if (!updating)
            {
                AnalyticsTracker.Current.SendEvent(
                    screensAnalytics, CategoryAnalytics.Update, ActionAnalytics.ReleaseNotesCancelMoreExit,
                    "Version:" + updateVersion, null);
            }
        }
        close?.Invoke();
    }

    /// <summary>
    /// Cancels any running framework work, then closes the window.
    /// </summary>
    private void CheckUpdatesCancel(object arg)
    {
        updating = false;
        updatesFramework.CancelUpdate();
        parentDmUpdatesWindow.Close();
    }

    private void LatestVersionQuit(object arg)
    {
        parentDmUpdatesWindow.Close();
    }

    /// <summary>
    /// Reads only the first feed item, so a feed with no items makes the indexing throw.
    /// </summary>
    private void PrepareReleaseNotes(XMLRss xmlRss)
    {
        // Subscribed before the download starts, so the completion is not missed; each call adds
        // another handler.
        updatesFramework.ReleaseNotesDownloadCompleted += delegate(object o, ReleaseNotesDownloadCompletedEventArgs args)
        {
            // HTML notes are shown when present; otherwise only the item's release-notes link is
            // exposed.
            if (!string.IsNullOrEmpty(args.HTML))
            {
                ReleaseNotes = args.HTML;
            }
            else
            {
                ReleaseNotesLink = xmlRss.Items[0].ReleaseNotesLink;
            }
            updateVersion = xmlRss.Items[0].RealVersion;
            if (!sendVersion)
            {
                sendVersion = true;
                AnalyticsTracker.Current.SendEvent(
                    screensAnalytics, CategoryAnalytics.Update, ActionAnalytics.ReleaseNotesOpen,
                    "Version:" + updateVersion, null);
            }
        };
        updatesFramework.DownloadReleaseNotes(xmlRss.Items[0].ReleaseNotesLink);
        // Filled from the feed title, the first item's title and the running application version.
        UpdateDescription = string.Format(App.CurrentApp.Locale.ReleaseNotes_Description, xmlRss.Title,
            xmlRss.Items[0].Title, DMFrameworkSettings.ApplicationVersion);
        Title = xmlRss.Items[0].RealVersion;
        // The more-info button appears only when the first item has a link.
        if (!string.IsNullOrEmpty(xmlRss.Items[0].Link))
        {
            ShowMoreInfoButton = true;
        }
        CurrentState = UpdateStates.ReleaseNotesState;
    }

    /// <summary>
    /// Clears updating and cancels, but leaves the window open; if the download handlers are
    /// subscribed, the cancel event closes it.
    /// </summary>
    private void ReleaseNotesCancelUpdate(object arg)
    {
        updating = false;
        updatesFramework.CancelUpdate();
    }

    private void ReleaseNotesClose(object arg)
    {
        parentDmUpdatesWindow.Close();
    }

    private void ReleaseNotesInstallUpdate(object arg)
    {
        updating = true;
        // Guest accounts get an error and nothing else: no analytics and no download. updating
        // stays true, so a later close logs no cancel event.
        if (updatesFramework.IsGuest())
        {
            HasDownloadError = true;
            Error = App.CurrentApp.Locale.Errors_GuestPermissions;
            return;
        }
        AnalyticsTracker.Current.SendEvent(
            screensAnalytics, CategoryAnalytics.Update, ActionAnalytics.InstallUpdate,
            "Version:" + updateVersion, null);
        // The target version is recorded in the registry before the download begins.
        WriteAboutStartUpdate(updateVersion);
        // Handlers are removed before being added, so clicking install again keeps a single
        // subscription for each event.
        updatesFramework.DownloadCompleted -= UpdatesFrameworkOnDownloadCompleted;
        updatesFramework.DownloadCanceled -= UpdatesFrameworkOnDownloadCanceled;
        updatesFramework.DownloadProgressChanged -= UpdatesFrameworkOnDownloadProgressChanged;
        updatesFramework.DownloadCompleted += UpdatesFrameworkOnDownloadCompleted;
        updatesFramework.DownloadCanceled += UpdatesFrameworkOnDownloadCanceled;
        updatesFramework.DownloadProgressChanged += UpdatesFrameworkOnDownloadProgressChanged;
        // Set before DownloadUpdate, so the progress UI is up when the first progress event
        // arrives.
        DownloadInProgress = true;
        // updateRss holds the constructor feed, or the feed of a check that found an update.
        updatesFramework.DownloadUpdate(updateRss);
    }

    private void ReleaseNotesMoreInfo(object arg)
    {
        // Only absolute http or https links are opened; the window closes either way.
        string link = updateRss.Items[0].Link;
        if (Uri.TryCreate(link, UriKind.Absolute, out Uri uri) &&
            (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
        {
            Process.Start(uri.AbsoluteUri);
        }
        parentDmUpdatesWindow.Close();
    }

    private void ReleaseNotesSkipVersion(object arg)
    {
        // The framework stores the skipped version from updateRss before the window closes.
        SaveSkipThisVersion();
        parentDmUpdatesWindow.Close();
    }

    private void SaveSkipThisVersion()
    {
        updatesFramework.SaveSkipThisVersion(updateRss);
    }

    private void UpdatesFrameworkOnCheckUpdateCompleted(object sender,
        UpdateCheckCompletedEventArgs updateCheckCompletedEventArgs)
    {
        // The three branches are independent checks on the reason; only one can match.
        if (updateCheckCompletedEventArgs.Reason == UpdateCheckResults.UpdateNotAvailable)
        {
            CurrentState = UpdateStates.LatestVersionState;
            ReleaseDescription = string.Format(App.CurrentApp.Locale.LatestVersionState_YouHaveLateste,
                DMFrameworkSettings.ApplicationVersion);
        }
        if (updateCheckCompletedEventArgs.Reason == UpdateCheckResults.UpdateFound)
        {
            updateRss = updateCheckCompletedEventArgs.FinalUpdateRss;
            PrepareReleaseNotes(updateRss);
        }
        // Any reason other than found or not-available marks an error. Only the three listed
        // reasons set a message; other reasons leave Error unchanged.
        if (updateCheckCompletedEventArgs.Reason != UpdateCheckResults.UpdateFound &&
            updateCheckCompletedEventArgs.Reason != UpdateCheckResults.UpdateNotAvailable)
        {
            HasDownloadError = true;
            switch (updateCheckCompletedEventArgs.Reason)
            {
                case UpdateCheckResults.NoInternetConnection:
                    Error = App.CurrentApp.Locale.Errors_NoInternetConnectionError;
                    break;
                case UpdateCheckResults.ServerError:
                case UpdateCheckResults.FailedToFindUpdates:
                    Error = App.CurrentApp.Locale.Errors_CheckError;
                    break;
            }
        }
    }

    private void UpdatesFrameworkOnDownloadCanceled(object sender, DownloadCanceldEventArgs downloadCanceldEventArgs)
    {
        if (Application.Current != null)
        {
            // Closing is marshalled to the UI thread synchronously. With no current Application,
            // nothing happens.
            Application.Current.Dispatcher.Invoke(() =>
            {
                parentDmUpdatesWindow.Close();
            });
        }
    }

    private void UpdatesFrameworkOnDownloadCompleted(object sender,
        DownloadCompletedEventArgs downloadCompletedEventArgs)
    {
        // Cleared first, so the progress UI stops on every outcome, including errors.
        DownloadInProgress = false;
        // Null args give the generic download error, an invalid download gives the validation
        // error, and a valid one proceeds to install.
        if (downloadCompletedEventArgs != null)
        {
            if (downloadCompletedEventArgs.IsValid)
            {
                if (IsFake)
                {
                    updatesFramework.CancelUpdate();
                    return;
                }

                // On success, the close and the follow-up actions run later on the UI thread;
                // install runs only if ActionBeforeStartUpdater is set, and any exception there is
                // swallowed.
                if (updatesFramework.InstallUpdate())
                {
                    Application.Current?.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        try
                        {
                            parentDmUpdatesWindow.Close();
                            if (DMUpdatesFrameworkSettings.ActionBeforeStartUpdater != null)
                            {
                                DMUpdatesFrameworkSettings.ActionBeforeStartUpdater();
                                install?.Invoke();
                            }
                        }
                        catch
                        {
                        }
                    }));
                }
                else
                {
                    HasDownloadError = true;
                    Error = App.CurrentApp.Locale.Errors_CouldNotRunUpdate;
                }
            }
            else
            {
                HasDownloadError = true;
                Error = App.CurrentApp.Locale.Errors_DownloadValidationError;
            }
        }
        else
        {
            HasDownloadError = true;
            Error = App.CurrentApp.Locale.Errors_DownloadError;
        }
    }

    private void UpdatesFrameworkOnDownloadProgressChanged(object sender,
        DownloadProgressEventArgs downloadProgressEventArgs)
    {
        // The framework's percent value feeds the bound progress bar.
        DownloadProgress = downloadProgressEventArgs.Percent;
    }

    /// <summary>
    /// Writes the version under the product's LocalMachine key; a missing key writes nothing, and
    /// access errors are swallowed.
    /// </summary>
    private void WriteAboutStartUpdate(string version)
    {
        try
        {
            using RegistryKey registryKey = Registry.LocalMachine.OpenSubKey(PathsSoftware.CleanMyPCRegistryPath, true);
            registryKey?.SetValue("UPDATE_VERSION", version);
        }
        catch
        {
        }
    }
}
