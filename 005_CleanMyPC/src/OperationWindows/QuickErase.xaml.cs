/*
 * Shows a confirmation dialog for erasing a list of paths, or the Recycle Bin contents, and after
 * confirmation shreds each entry on a background thread while the dialog shows progress. The
 * constructor fills the first panel from the DeleteList. Yes_Click switches to the progress
 * layout, asks CleanedSizeHelper for approval and starts the worker. The worker and the UI share
 * _cancel, _comlete, pauseObj and the current remover. Cancel_Click and Element_Closing pause both
 * the loop and the remover, ask the user, and then either resume them or set _cancel, which the
 * worker checks before each shred. When the worker ends it reports through the dispatcher, sets
 * _comlete and closes the window, so the closing prompt is skipped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Threading;
using Common;
using Common.FileRemover;
using CleanMyPC.Common;
using Alvario.Common.GoogleAnalytics;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;
using SearchHelper;

using System.Threading;
using System.Windows.Media.Imaging;

namespace CleanMyPC.OperationWindows
{
    /// <summary>
    /// Interaction logic for QuickErase.xaml
    /// </summary>
    public partial class QuickErase : CleanMyPcWindowBase
    {
        private IconType _iconType;

        /// <summary>
        /// Determined current window - it for Recycle Bin or for any Files/Folders
        /// </summary>
        public QuickEraseType qeType;

        /// <summary>
        /// Common erases the listed files and folders. Trash also changes the header, the button
        /// text and where the progress bar sits, and empties the Recycle Bin after a run that was
        /// not canceled.
        /// </summary>
        public enum QuickEraseType
        {
            Common,
            Trash
        }

        /// <summary>
        /// Source of the size, count and paths shown. Yes_Click copies its ToDelete map before
        /// erasing, but the worker still reads this map's count for each progress step.
        /// </summary>
        private DeleteList _list;

        /// <summary>
        /// Set on the UI thread by Cancel_Click or Element_Closing. The worker checks it only
        /// before a shred starts, so an entry already being shredded is finished first.
        /// </summary>
        private bool _cancel;

        /// <summary>
        /// True once the worker has finished or ReportWantClean has refused. It lets
        /// Element_Closing close without asking even though the progress bar is still visible.
        /// </summary>
        private bool _comlete;

        private Thread _removeThread;

        /// <summary>
        /// Pauses the loop between entries, because the worker waits on Resume while Pause is set.
        /// A set Pause also tells Element_Closing that a cancel prompt is already open or has been
        /// confirmed.
        /// </summary>
        private PauseObject pauseObj = new PauseObject();

        /// <summary>
        /// The worker replaces this for every entry, so the UI always pauses whichever remover is
        /// shredding at that moment. The first instance only receives pause calls made before the
        /// first entry starts.
        /// </summary>
        private FullFileRemover remover = new FullFileRemover();


        /// <summary>
        /// isFake makes the worker sleep 50 ms per entry. type selects the Common or the Trash
        /// layout set up below.
        /// </summary>
        public QuickErase(DeleteList list, QuickEraseType type = QuickEraseType.Common, bool isFake = false)
        {
            InitializeComponent();
            IsFake = isFake;

            qeType = type;
            Title = App.CurrentApp.Locale.WindowTitle + " - " + App.CurrentApp.Locale.QuickErase;
            
            // The window icon is set only on Windows 8 or later. If loading it fails, the default
            // icon stays.
            if ((int)SystemProfiler.OsVersion >= (int)ReadableOSVersion.WindowsEight)
            {
                try
                {
                    Uri iconUri = new Uri("pack://application:,,,/Skins/Icons/eraser_24.png", UriKind.RelativeOrAbsolute);
                    Icon = BitmapFrame.Create(iconUri);
                }
                catch
                {
                }
            }

            _list = list;

            // The size is formatted once here, from TotalSize and in the current culture.
            // Yes_Click later replaces this text with the erasing caption.
            SizeLabel.Text = new Converters.SizeToStringConverter().Convert(_list.TotalSize, typeof (string), null, System.Globalization.CultureInfo.CurrentCulture).ToString();

            _iconType = IconType.File;
            // A single Common entry shows its own shell icon and name. Anything else, including a
            // Trash list with one entry, shows a count and a stock image.
            if (_list.Count == 1 && qeType == QuickEraseType.Common)
            {
                // File.Exists tells IconHelper whether the path is a file, so a directory or a
                // missing path is passed as not a file. The icon is drawn at 48 by 48.
                System.Drawing.Icon icon = IconHelper.GetIcon(_list[0], System.IO.File.Exists(_list[0]), IconSize.Large,
                                                              FolderType.Closed);
                ItemIcon.Source = Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty,
                                                                      System.Windows.Media.Imaging.BitmapSizeOptions.
                                                                          FromWidthAndHeight(48, 48));
                // Keeps the text after the last backslash, so C:\a\b.txt shows b.txt. With no
                // backslash, LastIndexOf gives -1 and the whole path is shown.
                NameLabel.Text = _list[0].Substring(_list[0].LastIndexOf('\\')+1);
            }
            else 
            {
                NameLabel.Text = string.Format("{0} {1}", _list.Count, App.CurrentApp.Locale.Items);
                NameLabelTitle.Text = App.CurrentApp.Locale.Count;
                if (qeType == QuickEraseType.Common)
                {
                    ItemIcon.Width = 39;
                    ItemIcon.Height = 46;
                    Uri iconUri = new Uri("../Skins/Icons/splash_clean_files.png", UriKind.RelativeOrAbsolute);
                    ItemIcon.Source = BitmapFrame.Create(iconUri);   
                }
                else // QuickErase.QuickEraseType.Trash
                {
                    Uri iconUri = new Uri("../Skins/Icons/splash_clean_trash.png", UriKind.RelativeOrAbsolute);
                    ItemIcon.Source = BitmapFrame.Create(iconUri);   

                    spHeaderEraseFiles.Visibility = Visibility.Hidden;
                    spHeaderEraseTrash.Visibility = Visibility.Visible;
                    btnYes.Content = App.CurrentApp.Locale.EmptyRecycleBin;
                    // An empty Recycle Bin list disables the erase button, so Yes_Click can't be
                    // started from it with nothing to clear.
                    if (_list.Count == 0)
                        btnYes.IsEnabled = false;

                    tBlContextWindowTextEraseFiles.Visibility = Visibility.Hidden;
                    tBlContextWindowTextEraseTrash.Visibility = Visibility.Visible;
                }
            }
        }
        
        private enum IconType { File, MultipleFiles, Directory };

        public bool FromReminderSystem { get; set; }

        public bool IsFake { get; set; }

        public DeleteList List
        {
            get { return _list; }
            set { _list = value; }
        }
        
        /// <summary>
        /// Runs on the UI thread. It sends an analytics event, swaps to the progress layout and
        /// asks CleanedSizeHelper for approval. It then starts the worker, which shreds each entry
        /// and closes the window when done.
        /// </summary>
        private new void Yes_Click(object sender, RoutedEventArgs e)
        {
            #region Analytics

            try
            {
                // Size in megabytes, rounded to the nearest whole number by Convert.ToInt64:
                // 3,670,016 bytes is 3.5 MB and becomes 4. Any analytics failure is swallowed, so
                // it never stops the erase.
                long cleanSize = Convert.ToInt64(List.TotalSize / 1048576.0);

                if (FromReminderSystem)
                    AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Reminder, CategoryAnalytics.Reminder,
                        ActionAnalytics.click, "QuickEraseButton", cleanSize);
                else
                    AnalyticsTracker.Current.SendEvent(ScreensAnalytics.Reminder, CategoryAnalytics.Reminder,
                        ActionAnalytics.click, "QuickEraseButtonReminder", cleanSize);
            }
            catch (Exception)
            { }

            #endregion
            
            #region Level
            // Making the progress bar visible here turns IsInProgress true. From now on a close
            // asks for confirmation unless _comlete is set.
            FirstStepPanel.Visibility = Visibility.Hidden;
            Progress.Visibility = SecondStepPanel.Visibility = Visibility.Visible;
            Progress.Value = 0;
            SizeLabel.Text = App.CurrentApp.Locale.Erasing;
            SizePanel.Visibility = Visibility.Hidden;
            SizeLabel.SetValue(Grid.ColumnProperty, 1);
            switch (qeType)
            {
                case QuickEraseType.Common:
                    break;
                // The Trash layout moves the progress bar to row 0, column 3 of the grid.
                case QuickEraseType.Trash:
                    Progress.SetValue(Grid.RowProperty, 0);
                    Progress.SetValue(Grid.ColumnProperty, 3);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            #endregion
            
            var cleaner = new CleanMyPC.Common.CleanedSizeHelper();
            // If the helper declines, _comlete is set first. That way the close below skips the
            // prompt that the now visible progress bar would otherwise trigger.
            if (!cleaner.ReportWantClean(_list.TotalSize, false, false))
            {
                _comlete = true;
                Close();
                return;
            }

            // The worker iterates this copy, so later changes to the list's map can't break its
            // enumeration.
            Dictionary<string, long> toDelete = new Dictionary<string, long>(_list.ToDelete);

            _cancel = false;

            // Each entry is first offered to ReportWantDeleteFile with its size. Approved entries
            // get a fresh remover, whose progress ticks update the bar and the title on the UI
            // thread.
            _removeThread = new Thread(() =>
                                           {
                                               // Sum of the shares of finished entries. Every entry
                                               // adds 100 / Count, whether or not it was approved
                                               // or erased.
                                               double lastProgress = 0;
                                               foreach (KeyValuePair<string, long> pair in toDelete)
                                               {
                                                   if (cleaner.ReportWantDeleteFile(pair.Value))
                                                   {
                                                       remover = new FullFileRemover();
                                                       remover.ProgressTick += delegate(double progress)
                                                                                   {
                                                                                       // Invoke is synchronous, so each tick waits for the
                                                                                       // UI update to finish before the remover goes on.
                                                                                       Dispatcher.Invoke(
                                                                                           DispatcherPriority.Normal,
                                                                                           new Action<double>(p =>
                                                                                                                  {
                                                                                                                      // The current entry's tick p is divided by the entry
                                                                                                                      // count and added to the finished share. With 4
                                                                                                                      // entries and 2 done, lastProgress is 50, and p = 40
                                                                                                                      // gives 60.
                                                                                                                      Progress
                                                                                                                          .
                                                                                                                          Value =
                                                                                                                          lastProgress
                                                                                                                          +
                                                                                                                          p/
                                                                                                                          toDelete
                                                                                                                              .
                                                                                                                              Count;
                                                                                                                      // The title shows the rounded percentage, so 60.4
                                                                                                                      // shows as 60.
                                                                                                                      Title
                                                                                                                          =
                                                                                                                          new
                                                                                                                              PercentFormatConverter
                                                                                                                              ().
                                                                                                                              Convert
                                                                                                                              (
                                                                                                                              Progress
                                                                                                                                  .
                                                                                                                                  Value,
                                                                                                                              null,
                                                                                                                              null,
                                                                                                                              null)
                                                                                                                              .
                                                                                                                              ToString
                                                                                                                              () +
                                                                                                                          "% - " +
                                                                                                                          App
                                                                                                                              .
                                                                                                                              CurrentApp
                                                                                                                              .
                                                                                                                              Locale
                                                                                                                              .
                                                                                                                              Wise;
                                                                                                                  }),
                                                                                           progress);
                                                                                   };
                                                       remover.FilePath = pair.Key;

                                                       // Blocks between entries while a cancel prompt is
                                                       // open. The UI pauses the current remover
                                                       // separately, through its own PauseObj.
                                                       if (pauseObj.Pause)
                                                           pauseObj.Resume.WaitOne(Timeout.Infinite, true);

                                                       FullFileRemover.Method method;
                                                       try
                                                       {
                                                           // The level is read from UserSettings.Current for
                                                           // every entry, not once per run. Any value outside 1
                                                           // to 4 becomes 1, and a failure while reading it
                                                           // falls back to Once.
                                                           int levelSetted = CleanMyPC.Common.UserSettings.Current.AdvancedSecureEraseLevel;

                                                           if (levelSetted < 1 || levelSetted > 4)
                                                               levelSetted = 1;

                                                           method = (FullFileRemover.Method)levelSetted;
                                                       }
                                                       catch
                                                       {
                                                           method = FullFileRemover.Method.Once;
                                                       }
                                                       try
                                                       {
                                                           // The break leaves the loop without erasing any
                                                           // further entries, and ReportFinished then gets
                                                           // false.
                                                           if (_cancel)
                                                               break;

                                                           // Only a shred that reports success adds its
                                                           // CleanSize to the cleaned total. Exceptions from
                                                           // one entry are swallowed, so the loop moves on to
                                                           // the next.
                                                           if (remover.StartShredder(method))
                                                               cleaner.ReportCleanned(remover.CleanSize);
                                                       }
                                                       catch
                                                       {
                                                       }
                                                   }

                                                   // In fake mode each entry takes at least 50 ms, so
                                                   // the progress stays on screen for a moment per
                                                   // entry.
                                                   if (IsFake)
                                                       Thread.Sleep(50);

                                                   lastProgress += 100.0 / _list.ToDelete.Count;
                                               }

                                               // Finishing is reported on the UI thread. Setting
                                               // _comlete there lets the Close at the end pass
                                               // Element_Closing without a prompt.
                                               Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(() =>
                                                                                                                {
                                                                                                                    long cleanedSize = cleaner.ReportFinished(!_cancel);

                                                                                                                    Title = App.CurrentApp.Locale.WindowTitle +
                                                                                                                                     " - " + App.CurrentApp.Locale.QuickErase;
                                                                                                                    _comlete = true;
                                                                                                                }));

                                               if (qeType == QuickEraseType.Trash)
                                               {
                                                   // The Recycle Bin is emptied only for a Trash run
                                                   // that was not canceled. The result is not used.
                                                   if (!_cancel)
                                                   {
                                                       bool res = RecycleCleaner.EmptyRecycleBin();
                                                   }
                                               }

                                               Dispatcher.Invoke(DispatcherPriority.Normal, new ThreadStart(Close));
                                           });

            // A background thread won't keep the process alive if the erase hasn't finished. The
            // cultures are copied so that formatting and locale text on the worker match the UI
            // thread.
            _removeThread.IsBackground = true;
            _removeThread.CurrentCulture = Thread.CurrentThread.CurrentCulture;
            _removeThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            _removeThread.Start();
           
        }
        
        /// <summary>
        /// Before Yes_Click the progress bar is hidden, so this close passes Element_Closing
        /// without a prompt.
        /// </summary>
        private new void No_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Pauses the loop and the current remover while the warning is shown. A No answer resumes
        /// both.
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                pauseObj.Pause = true;
                remover.PauseObj.Pause = true;

                if (!CleanMyPC.Common.MessageManager.ShowMessage(Alvario.Infrastructure.MessageManager.MessageTypes.YesNoFollow_warning, this))
                {
                    remover.PauseObj.Pause = false;
                    pauseObj.Pause = false;
                    return;
                }
                
                // Close runs Element_Closing, which sees pauseObj.Pause still set and returns
                // without asking again, so the window closes.
                _cancel = true;
                Close();

                // Released after the close so the worker can reach the cancel check and finish.
                remover.PauseObj.Pause = false;
                pauseObj.Pause = false;
            }
            catch
            {

            }
        }

        private void Element_Loaded(object sender, RoutedEventArgs e)
        {
        }

        private void sliderSecureLevel_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            UserSettings.Current.Save(true);
        }

        #region IsInProgress

        /// <summary>
        /// The dialog counts as in progress while the progress bar is visible, which begins in
        /// Yes_Click. IsVisible is also false while the window isn't shown, and any exception gives
        /// false.
        /// </summary>
        public override bool IsInProgress
        {
            get
            {
                try
                {
                    return this.Progress.IsVisible;
                }
                catch
                {
                    return false;
                }
            }
        }

        #endregion

        /// <summary>
        /// Allows the close without asking when nothing is running or the worker has finished.
        /// Otherwise it pauses the worker and asks the user, and a No answer cancels the close.
        /// </summary>
        private void Element_Closing(object sender, CancelEventArgs e)
        {
            if (!IsInProgress || _comlete)
            {
                e.Cancel = false;
                return;
            }

            try
            {
                // A set pause means Cancel_Click has its prompt open or has already confirmed.
                // This close is then allowed to go ahead without a second prompt.
                if (pauseObj.Pause)
                {
                    return;
                }
                pauseObj.Pause = true;
                remover.PauseObj.Pause = true;

                if (!CleanMyPC.Common.MessageManager.ShowMessage(Alvario.Infrastructure.MessageManager.MessageTypes.YesNoFollow_warning, this))
                {
                    if(remover.PauseObj != null)
                        remover.PauseObj.Pause = false;

                    if(pauseObj != null)
                        pauseObj.Pause = false;

                    // No resumes the worker and keeps the window open.
                    e.Cancel = true;
                }
                else
                {
                    // Released so the worker can reach the cancel check and finish.
                    _cancel = true;
                    remover.PauseObj.Pause = false;
                    pauseObj.Pause = false;
                }
            }
            catch
            {

            }
        }
    }

    internal sealed class ItemsAnalysisInfo
    {

        public long TotalSize
        {
            get;
            set;
        }
    }

    /// <summary>
    /// One-way converter that formats a boxed double as a whole number, so 62.4 becomes 62. The
    /// target type, parameter and culture are ignored, and any value that is not a double throws on
    /// the cast.
    /// </summary>
    internal sealed class PercentFormatConverter : System.Windows.Data.IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            double result = (double)value;
            return result.ToString("0");
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
