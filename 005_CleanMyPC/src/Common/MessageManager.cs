/*
 * Turns a message type, plus optional text arguments, into a localized modal CustomMessageWindow
 * and reports whether the user's answer was positive. The main ShowMessage uses one switch to map
 * each type to a text, title, buttons and icon. Two locals record whether the dialog's own result
 * counts or a preset answer is returned instead. After the switch it attaches the optional owner,
 * shows the dialog, logs the type and outcome, and returns true only when the final nullable
 * result is true. A second overload shows caller-supplied text for the Error type alone, and the
 * interface method forwards to the first.
 */
using System;
using System.Windows;
using CleanMyPC.Common.Interfaces;
using Common;
using CleanMyPC.Controls;
using Alvario.Infrastructure;
using MessageTypes = Alvario.Infrastructure.MessageManager.MessageTypes;

namespace CleanMyPC.Common
{
    /// <summary>
    /// Exposes the static ShowMessage logic through IMessageManager, so callers holding an instance
    /// reach the same dialogs; no instance state is kept.
    /// </summary>
    public class MessageManager : IMessageManager
    {
        public MessageManager()
        {
        }

        /// <summary>
        /// Returns true only when the final outcome is true; a missing application object and types
        /// without a window yield false. Some types splice args into the text as names or details,
        /// and the rest ignore them.
        /// </summary>
        public static bool ShowMessage(MessageTypes messageType, Window ownerWindow = null, params string[] args)
        {
            // Without an application object no locale or window can be built, so the call returns
            // false before anything is logged.
            if (App.CurrentApp == null)
            {
                return false;
            }

            // ConstructLightApp runs first when the application reports itself uninitialized,
            // ahead of every Locale and UserSettings read below.
            if (!App.CurrentApp.IsInititialized)
            {
                App.CurrentApp.ConstructLightApp();
            }

            Logger.Log("[MessageManager][ShowMessage]: " + messageType.ToString());

            // nullable holds the outcome to return, and flag says whether that outcome is preset.
            // When flag is true the dialog is still shown but its result is discarded, so those
            // windows report the preset value however they are closed.
            bool? nullable = new bool?(false);
            bool flag = false;
            Window customMessageWindow = null;
            // Looked up for every message type, although only the administrator-rights
            // messages (AccessError, NoAccessWhichShouldbe, RunFromStartup*) read loc. The
            // language from the install must therefore be a key of HardLocales even for
            // unrelated messages.
            string language = App.GetLanguageFromInstall();
            var loc = Locale.HardLocales[language];
            switch (messageType)
            {
                // These four types share one text: the select-checkbox prompt, a space, the first
                // argument in lower case, and a period. For args {"Cookies"} the text becomes the
                // prompt followed by " cookies."; with no args it ends in " ." because an empty
                // string is inserted.
                case MessageTypes.DeleteItem:
                case MessageTypes.Message:
                case MessageTypes.YouNeedSelect:
                case MessageTypes.PleaseSelectCheckbox:
                    string selectPrompt = ((App)Application.Current).Locale.PleaseSelectCheckbox;
                    string separator = " ";
                    string firstArgument = (args != null && args.Length > 0 ? args[0].ToLower() : string.Empty);
                    customMessageWindow = new CustomMessageWindow(string.Concat(selectPrompt, separator, firstArgument, "."), UserSettings.Current.ProgramName, MessageBoxButton.OK, MessageBoxImage.Asterisk);

                    nullable = new bool?(false);
                    flag = true;
                    break;
                // The three types share the stop question; flag stays false, so the return value
                // is whatever ShowDialog reports for the user's choice.
                case MessageTypes.StopErasing:
                case MessageTypes.YesNoFollow_warning:
                case MessageTypes.ReallyWantStopItem:
                    customMessageWindow = new CustomMessageWindow(((App)Application.Current).Locale.ReallyWantStop, UserSettings.Current.ProgramName, MessageBoxButton.YesNo, MessageBoxImage.Question);
                    break;
                // Uses the same prompt as the select types, but completes it with the lower-cased
                // Clean text instead of a caller argument.
                case MessageTypes.NotSelect:
                    customMessageWindow = new CustomMessageWindow(string.Concat(((App)Application.Current).Locale.PleaseSelectCheckbox, " ", ((App)Application.Current).Locale.Clean.ToLower()), UserSettings.Current.ProgramName, MessageBoxButton.OK, MessageBoxImage.Exclamation);

                    nullable = new bool?(false);
                    flag = true;
                    break;
                // When ShowMessageForIgnoreList is set, no window is created and the call returns
                // true at once without asking. Otherwise a window constructor that also receives
                // the message type asks the question, and its result is returned.
                case MessageTypes.AutoClean:
                    if (UserSettings.Current.ShowMessageForIgnoreList)
                    {
                        nullable = new bool?(true);
                        flag = true;
                        break;
                    }
                    customMessageWindow = new CustomMessageWindow(((App)Application.Current).Locale.ReallyWantAddToBlackList, UserSettings.Current.ProgramName, MessageBoxImage.Question, MessageTypes.AutoClean);
                    break;
                case MessageTypes.IgnoreListEmpty:
                    customMessageWindow = new CustomMessageWindow(((App)Application.Current).Locale.NoItemsInBlackList, UserSettings.Current.ProgramName, MessageBoxButton.OK, MessageBoxImage.Asterisk);

                    nullable = new bool?(false);
                    flag = true;
                    break;
                case MessageTypes.DeleteIgnoreListItem:
                    customMessageWindow = new CustomMessageWindow(((App)Application.Current).Locale.RemoveFromBlackList, UserSettings.Current.ProgramName, MessageBoxButton.YesNo, MessageBoxImage.Question);
                    break;
                case MessageTypes.AddToBlackList:
                    customMessageWindow = new CustomMessageWindow(((App)Application.Current).Locale.ReallyWantAddToBlackList, UserSettings.Current.ProgramName, MessageBoxButton.YesNo, MessageBoxImage.Question);
                    break;
                case MessageTypes.ClearRecentPrograms:
                    customMessageWindow = new CustomMessageWindow(((App)Application.Current).Locale.ReallyResetGrayList, UserSettings.Current.ProgramName, MessageBoxButton.YesNo, MessageBoxImage.Question);
                    break;
                case MessageTypes.RecentProgramsEmpty:
                    customMessageWindow = new CustomMessageWindow(((App)Application.Current).Locale.GrayListAlreadyIsEmpty, UserSettings.Current.ProgramName, MessageBoxButton.OK, MessageBoxImage.Asterisk);

                    nullable = new bool?(false);
                    flag = true;
                    break;
                case MessageTypes.RecentProgramsCleared:
                    customMessageWindow = new CustomMessageWindow(((App)Application.Current).Locale.GrayListHasBeenSuccessfullyCleaned, UserSettings.Current.ProgramName, MessageBoxButton.OK, MessageBoxImage.Asterisk);

                    nullable = new bool?(false);
                    flag = true;
                    break;
                // Arguments are joined by spaces after a leading space. For args {"a.txt",
                // "b.txt"} the result is the not-deleted text followed by " a.txt b.txt"; with no
                // args the locale text stands alone.
                case MessageTypes.ErasingFailed:
                case MessageTypes.Error:
                    string failedItems = (args != null && args.Length > 0 ? " " + string.Join(" ", args) : string.Empty);
                    customMessageWindow = new CustomMessageWindow(string.Concat(((App)Application.Current).Locale.SomeItemsWasNotDeleted, failedItems), UserSettings.Current.ProgramName, MessageBoxButton.OK, MessageBoxImage.Asterisk);

                    nullable = new bool?(false);
                    flag = true;
                    break;
                case MessageTypes.Warning:
                    customMessageWindow = new CustomMessageWindow(((App)Application.Current).Locale.PermanentItemsWouldNotBeProcessed, UserSettings.Current.ProgramName, MessageBoxButton.OK, MessageBoxImage.Asterisk);

                    nullable = new bool?(false);
                    flag = true;
                    break;
                // The update messages from here to HaveLastVersion read App.CurrentApp.Locale and
                // preset false. DBWasUpdated is the exception.
                case MessageTypes.UpdateNotInstalled:
                    customMessageWindow = new CustomMessageWindow(App.CurrentApp.Locale.UnableToUninstall, UserSettings.Current.ProgramName, MessageBoxButton.OK, MessageBoxImage.Hand);

                    nullable = new bool?(false);
                    flag = true;
                    break;
                case MessageTypes.UpdateVerificationError:
                    customMessageWindow = new CustomMessageWindow(App.CurrentApp.Locale.UpdateErrorVerifyFailed, UserSettings.Current.ProgramName, MessageBoxButton.OK, MessageBoxImage.Hand);

                    nullable = new bool?(false);
                    flag = true;
                    break;
                case MessageTypes.CantDowngrade:
                    customMessageWindow = new CustomMessageWindow(App.CurrentApp.Locale.DowngradeIsNotAllowed, UserSettings.Current.ProgramName, MessageBoxButton.OK, MessageBoxImage.Hand);

                    nullable = new bool?(false);
                    flag = true;
                    break;
                // Topmost keeps the notice above other windows; the result is preset to false and
                // returned whatever the user does.
                case MessageTypes.UpdateCompleted:
                    customMessageWindow = new CustomMessageWindow(App.CurrentApp.Locale.ProgramWasUpdated, UserSettings.Current.ProgramName, MessageBoxButton.OK, MessageBoxImage.Asterisk)
                    {
                        Topmost = true
                    };
                    nullable = new bool?(false);
                    flag = true;
                    break;
                // This window is also Topmost, but flag stays false here, so ShowDialog's result
                // replaces the preset false and is what the method returns.
                case MessageTypes.DBWasUpdated:
                    customMessageWindow = new CustomMessageWindow(App.CurrentApp.Locale.DBWasUpdated, UserSettings.Current.ProgramName, MessageBoxButton.OK, MessageBoxImage.Asterisk)
                    {
                        Topmost = true
                    };
                    nullable = new bool?(false);
                    break;
                case MessageTypes.HaveLastVersion:
                    customMessageWindow = new CustomMessageWindow(App.CurrentApp.Locale.YouAreUsingThelastVersion, UserSettings.Current.ProgramName, MessageBoxButton.OK, MessageBoxImage.Asterisk);

                    nullable = new bool?(false);
                    flag = true;
                    break;
                // The literal "{0}" in the locale text is replaced by the first argument, or by an
                // empty string when none is given. Replace is used rather than Format, so other
                // braces in the text stay as they are. OKCancel with flag false lets the caller
                // learn the choice.
                case MessageTypes.ErrorReplaceFile:
                    string updateErrorCouldNotReplaceFile = App.CurrentApp.Locale.UpdateErrorCouldNotReplaceFile;
                    string placeholder = "{0}";
                    string[] strArrays = args;
                    customMessageWindow = new CustomMessageWindow(updateErrorCouldNotReplaceFile.Replace(placeholder, (strArrays != null && strArrays.Length > 0 ? strArrays[0] : string.Empty)), UserSettings.Current.ProgramName, MessageBoxButton.OKCancel, MessageBoxImage.Exclamation);
                    break;
                // Both types show the no-internet text with flag false, so the dialog's result is
                // returned even though the window only offers OK.
                case MessageTypes.Disconnected:
                case MessageTypes.ThereIsNoInternet:
                    customMessageWindow = new CustomMessageWindow(App.CurrentApp.Locale.ThereIsNoInternet, UserSettings.Current.ProgramName, MessageBoxButton.OK, MessageBoxImage.Hand);
                    break;
                // A non-empty first argument is shown verbatim as the whole message; otherwise the
                // corrupted-base text is used. Both variants stay on top and use the fixed title
                // rather than ProgramName.
                case MessageTypes.ThereAreNoItemsToClean:
                    if (args != null && args.Length > 0 && !string.IsNullOrEmpty(args[0]))
                    {
                        customMessageWindow = new CustomMessageWindow(args[0], "CleanMyPC", MessageBoxButton.OK, MessageBoxImage.Hand)
                        {
                            Topmost = true
                        };
                        break;
                    }
                    customMessageWindow = new CustomMessageWindow(App.CurrentApp.Locale.ProgramBaseOrListsCorrupted, "CleanMyPC", MessageBoxButton.OK, MessageBoxImage.Hand)
                    {
                        Topmost = true
                    };
                    break;
                case MessageTypes.NoProgramForShortcuts:
                    customMessageWindow = new CustomMessageWindow(App.CurrentApp.Locale.YouDontSeemToHaveAnAppropriateProgram, "CleanMyPC", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    break;
                case MessageTypes.ExtensionFinished:
                case MessageTypes.MustRestartToDisableExtensions:
                    customMessageWindow = new CustomMessageWindow(App.CurrentApp.Locale.SomeExtensionsNeedRebooting, "CleanMyPC", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    break;
                case MessageTypes.AskCanceling:
                    customMessageWindow = new CustomMessageWindow(App.CurrentApp.Locale.ScanningOrCleaningInProgressWhenClosing, "CleanMyPC", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    break;
                // Arguments are joined with ", " into the {0} slot of the locale format; for
                // example, {"a", "b"} gives "a, b". The format must not reference {1}, or Format
                // throws. The Close text is passed to the window as an extra string.
                case MessageTypes.Restriction:
                case MessageTypes.ItemDontDeleteTrusted:
                    string restrictedItems = (args != null && args.Length > 0 ? string.Join(", ", args) : string.Empty);
                    customMessageWindow = new CustomMessageWindow(string.Format(App.CurrentApp.Locale.YouCannotDelete, restrictedItems), "CleanMyPC", MessageBoxButton.OK, MessageBoxImage.Asterisk, App.CurrentApp.Locale.Close);
                    break;
                case MessageTypes.GoAdmin:
                case MessageTypes.ItemDontDeleteAccess:
                    string deniedItems = (args != null && args.Length > 0 ? string.Join(", ", args) : string.Empty);
                    customMessageWindow = new CustomMessageWindow(string.Format(App.CurrentApp.Locale.YouCannotDeleteAccessDenied, deniedItems), "CleanMyPC", MessageBoxButton.OK, MessageBoxImage.Asterisk, App.CurrentApp.Locale.Close);
                    break;
                case MessageTypes.AskSectorErase:
                    customMessageWindow = new CustomMessageWindow(App.CurrentApp.Locale.ItemsWillBeErasedWithoutMaximalSecurity, "CleanMyPC", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    break;
                case MessageTypes.RunFromStartupLAST:
                case MessageTypes.AccessError:
                    // These cases and the next read hard-coded locale strings through loc rather
                    // than App.Locale, so the text is resolved from the install language.
                    customMessageWindow = new CustomMessageWindow(loc[LocaleCodeEnum.AdminUserRequiredString], "CleanMyPC", MessageBoxButton.OK, MessageBoxImage.Asterisk, loc[LocaleCodeEnum.Ok]);
                    break;
                // YesNo with two localized captions, RunAs and Cancel, taken from loc; flag stays
                // false, so the caller receives the dialog's result.
                case MessageTypes.RunFromStartup:
                case MessageTypes.NoAccessWhichShouldbe:
                    customMessageWindow = new CustomMessageWindow(loc[LocaleCodeEnum.AdminUserRequiredXPString],
                        "CleanMyPC", MessageBoxButton.YesNo, MessageBoxImage.Asterisk, loc[LocaleCodeEnum.RunAs], loc[LocaleCodeEnum.Cancel]);
                    break;

                // Two caption strings are passed, the first built by appending " log report" to
                // the Send text; flag stays false, so the choice is returned.
                case MessageTypes.AlvarioTerminated:
                    customMessageWindow = new CustomMessageWindow(App.CurrentApp.Locale.TerminatedAbnormalReportIssue, "CleanMyPC", MessageBoxButton.YesNo, MessageBoxImage.Question, App.CurrentApp.Locale.Send + " log report", App.CurrentApp.Locale.Cancel);
                    break;
                case MessageTypes.AccessErrorText:
                    customMessageWindow = new CustomMessageWindow(App.CurrentApp.Locale.CannotLaunchStandardUninstaller, "CleanMyPC", MessageBoxButton.OK, MessageBoxImage.Hand);
                    break;
                // The first argument fills the format's {0}, or an empty string does when args is
                // empty. Any higher placeholder in the locale text would make Format throw.
                case MessageTypes.WarnWithLanguage:
                    customMessageWindow = new CustomMessageWindow(string.Format(App.CurrentApp.Locale.UncheckSystemLanguage, (args != null && args.Length > 0 ? args[0] : string.Empty)), "CleanMyPC", MessageBoxButton.YesNo, MessageBoxImage.Exclamation);
                    break;
                case MessageTypes.ErrorTryAnew:
                    customMessageWindow = new CustomMessageWindow(string.Format(App.CurrentApp.Locale.CrashReportUpdateExists, (args != null && args.Length > 0 ? args[0] : string.Empty)), "CleanMyPC", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    break;
                case MessageTypes.ErrorHit:
                case MessageTypes.ErrorOpenBrowserLink:
                // Six browser- and site-related types all show the default-browser text with a
                // Close caption.
                case MessageTypes.IDS_FAIL_LAUNCH_BROWSER:
                case MessageTypes.MessageBox_LinkDefaultBrowserError:
                case MessageTypes.SiteUnreachable:
                case MessageTypes.NoDefaultBrowser:
                    customMessageWindow = new CustomMessageWindow(App.CurrentApp.Locale.DefaultBrowserIsNotSet, "CleanMyPC", MessageBoxButton.OK, MessageBoxImage.Hand, App.CurrentApp.Locale.Close);
                    break;
                // The three update-failure types here differ only in their locale text, and each
                // leaves flag false.
                case MessageTypes.NoInternetConnection:
                    customMessageWindow = new CustomMessageWindow(App.CurrentApp.Locale.CantUpdateNoInternet, "CleanMyPC", MessageBoxButton.OK, MessageBoxImage.Hand, App.CurrentApp.Locale.Close);
                    break;
                case MessageTypes.NoConnectionWithServer:
                    customMessageWindow = new CustomMessageWindow(App.CurrentApp.Locale.CantUpdateNoConnectionToServer, "CleanMyPC", MessageBoxButton.OK, MessageBoxImage.Hand, App.CurrentApp.Locale.Close);
                    break;
                case MessageTypes.CantParseDownloadResponse:
                    customMessageWindow = new CustomMessageWindow(App.CurrentApp.Locale.CantUpdateCantParseResponse, "CleanMyPC", MessageBoxButton.OK, MessageBoxImage.Hand, App.CurrentApp.Locale.Close);
                    break;
                // Format is called with an empty argument array, as in the next case as well. The
                // locale text must therefore contain no {n} placeholders, or a FormatException is
                // thrown; doubled braces are still reduced to single ones.
                case MessageTypes.AreYouSureCloseTrash:
                    customMessageWindow = new CustomMessageWindow(string.Format(App.CurrentApp.Locale.TWAreYouSure, new object[0]), "CleanMyPC", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    break;
                case MessageTypes.HibernateUnavailable:
                case MessageTypes.CantEnableHibernation:
                    customMessageWindow = new CustomMessageWindow(string.Format(App.CurrentApp.Locale.CouldNotEnableHibernation, new object[0]), "CleanMyPC", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    break;
                // As in the error case, args are joined by spaces and appended after a leading
                // space to the load-settings text.
                case MessageTypes.LoadSettings:
                    string loadSettingsText = ((App)Application.Current).Locale.LoadSettings;
                    string[] strArrays1 = args;
                    customMessageWindow = new CustomMessageWindow(string.Concat(loadSettingsText, (strArrays1 != null && strArrays1.Length > 0 ? " " + string.Join(" ", strArrays1) : string.Empty)), UserSettings.Current.ProgramName, MessageBoxButton.OK, MessageBoxImage.Asterisk);

                    nullable = new bool?(false);
                    flag = true;
                    break;
                // The OK window is shown, but the preset true is returned regardless of how it is
                // closed.
                case MessageTypes.AppNotDetected:
                case MessageTypes.NotValidLink:
                    customMessageWindow = new CustomMessageWindow(((App)Application.Current).Locale.AutorunItemDoesNotExist, UserSettings.Current.ProgramName, MessageBoxButton.OK, MessageBoxImage.Asterisk);

                    nullable = new bool?(true);
                    flag = true;
                    break;
                // From here to the default case no case sets flag, so each returns what ShowDialog
                // reports.
                case MessageTypes.WillReboot:
                    customMessageWindow = new CustomMessageWindow(App.CurrentApp.Locale.Willreboot, "CleanMyPC", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    break;
                case MessageTypes.SystemRestoreError:
                    customMessageWindow = new CustomMessageWindow(App.CurrentApp.Locale.CanNotMatchShortcutToApplication, "CleanMyPC", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    break;
                case MessageTypes.Limit2SelectedApps:
                case MessageTypes.MultipleUninstallLimit:
                    customMessageWindow = new CustomMessageWindow(
                        App.CurrentApp.Locale.MultipleUninstallLimit, "CleanMyPC", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    break;
                case MessageTypes.IgnoreListMigrationError:
                    customMessageWindow = new CustomMessageWindow(App.CurrentApp.Locale.IgnoreListMigrationError, "CleanMyPC", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    break;
                case MessageTypes.AskClosingEulaWindow:
                    // Yes confirms refusing the terms, which quits the program.
                    customMessageWindow = new CustomMessageWindow(App.CurrentApp.Locale.AskClosingEulaWindow, "CleanMyPC", MessageBoxButton.YesNo, MessageBoxImage.Question);
                    break;
                case MessageTypes.ContextUninstallError:
                    customMessageWindow = new CustomMessageWindow(App.CurrentApp.Locale.ContextUninstallError, "CleanMyPC", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    break;
                case MessageTypes.Error_OpenANewTrash:
                    customMessageWindow = new CustomMessageWindow(App.CurrentApp.Locale.Error_OpenANewTrash, "CleanMyPC", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    break;
                case MessageTypes.FilesIsNotBeDeleted:
                    customMessageWindow = new CustomMessageWindow(App.CurrentApp.Locale.FilesIsNotBeDeleted, "CleanMyPC", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    break;
                case MessageTypes.AnErrorOccurredCleanFiles:
                    customMessageWindow = new CustomMessageWindow(App.CurrentApp.Locale.AnErrorOccurredCleanFiles, "CleanMyPC", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    break;
                // Types with no case get no window: the method only logs them and returns false.
                default:
                    nullable = new bool?(false);
                    flag = true;
                    break;
            }
            // Only a created window is shown; the AutoClean shortcut and the default case go
            // straight to logging the preset result.
            if (customMessageWindow != null)
            {
                // Any exception from setting Owner is swallowed, so the dialog is then shown
                // without an owner; a null ownerWindow leaves it unowned as well.
                try
                {
                    customMessageWindow.Owner = ownerWindow;
                }
                catch
                {
                }
                // ShowDialog blocks until the window closes in both branches; only the else branch
                // keeps its result.
                if (flag)
                {
                    customMessageWindow.ShowDialog();
                }
                else
                {
                    nullable = customMessageWindow.ShowDialog();
                }
            }
            
            // GetValueOrDefault() == true & HasValue is true only for a nullable holding true;
            // null and false both give false. The same expression is evaluated once for the log
            // entry and once for the return.
            Nullable<bool> nullable1 = nullable;
            Logger.Log(string.Concat("[MessageManager][ShowMessage]: ", messageType.ToString(), " Result = ", (nullable1.GetValueOrDefault() == true & nullable1.HasValue).ToString()));

            nullable1 = nullable;
            return (nullable1.GetValueOrDefault() == true & nullable1.HasValue);
        }

        /// <summary>
        /// Shows the caller's own text under the fixed title, but only for MessageTypes.Error;
        /// every other type creates no window and returns false. Unlike the main overload, it
        /// neither checks nor initializes App and writes no log.
        /// </summary>
        public static bool ShowMessage(string message, MessageTypes messageType, Window ownerWindow)
        {
            Window customMessageWindow = null;
            bool? nullable = new bool?(false);
            switch (messageType)
            {
                case MessageTypes.Error:
                    customMessageWindow = new CustomMessageWindow(message, "CleanMyPC", MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    break;
            }
            if (customMessageWindow != null)
            {
                try
                {
                    customMessageWindow.Owner = ownerWindow;
                }
                catch
                {
                }
                // The dialog's result decides the return value: true only when ShowDialog yields
                // true.
                nullable = customMessageWindow.ShowDialog();
            }
            Nullable<bool> nullable1 = nullable;
            bool flag = true;
            return (nullable1.GetValueOrDefault() == flag & nullable1.HasValue);
        }

        /// <summary>
        /// This explicit implementation is reachable only through an IMessageManager reference, and
        /// it passes args on unchanged to the static method.
        /// </summary>
        bool IMessageManager.ShowMessage(MessageTypes messageType, Window ownerWindow, params string[] args)
        {
            return MessageManager.ShowMessage(messageType, ownerWindow, args);
        }
    }
}
