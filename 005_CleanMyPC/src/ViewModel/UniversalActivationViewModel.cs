/*
 * Drives a WPF activation window. It holds the bound state for entering a license key, shows
 * validation and server errors, and opens store, support and pricing links with analytics events.
 * A caller first runs SetNewWindows, which normalizes the step, picks the type and content, sets
 * the height and builds the analytics label; the window's Loaded handler then stores the window
 * and, in the Ready step with ordinary keys, resets the entry form. Typing into ActiavtionCode,
 * UserName or UserMail re-runs regex rules kept in validationHandler, and TryActivation checks
 * those rules before Activate hands the code to ActivationApp.ActivateCore on a worker thread.
 * ActivationApp reports back through ActComplited, which either moves the window to
 * ActivationComplete and reports the sale, or falls back to ordinary keys and shows an error in
 * InfoText. The pressEnter flag links TryActivation to the IDataErrorInfo indexer, which hides
 * field errors while a box has focus unless an attempt has just been refused.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using CleanMyPC.Common;
using CleanMyPC.Controls;
using CleanMyPC.Interfaces;
using Common.WCFServices;
using DevMateKit.DMActivation.API;
using global::Common;
using Unity;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Base;
using Alvario.Infrastructure.Interfaces;
using Alvario.Common.ActivationContent;
using Alvario.Common.GoogleAnalytics;
using Alvario.Common.Link;
using Alvario.Infrastructure.InAppAbTests;
using MessageTypes = Alvario.Infrastructure.MessageManager.MessageTypes;

namespace CleanMyPC.ViewModel
{
    /// <summary>
    /// Exposes per-field error text to WPF bindings through IDataErrorInfo. The indexer answers for
    /// ActiavtionCode, UserName and UserMail from validationHandler, and returns an empty string,
    /// which bindings treat as valid, for every other name.
    /// </summary>
    public class UniversalActivationViewModel : ViewModelBase, IUniversalActivationViewModel, IDataErrorInfo
    {
        /// <summary>
        /// Case-insensitive match for the RET prefix followed by five hyphen-joined groups of four
        /// digits, such as ret1234-5678-9012-3456-7890. There is no end anchor, so trailing text
        /// after the fifth group still matches. CheckOdrActiavtionCode runs it on every edit and
        /// starts an attempt when it succeeds.
        /// </summary>
        private static readonly Regex CodeOdrRegex = new Regex(@"(?i)(^RET|ret)[0-9]{4}[-][0-9]{4}[-][0-9]{4}[-][0-9]{4}[-][0-9]{4}", RegexOptions.IgnoreCase);
        /// <summary>
        /// This is the only pattern ValidationActiavtionCode checks: the CMC prefix followed by the
        /// same five groups of four digits. Whether the ActiavtionCode rule is broken after an edit
        /// comes from this match, and TryActivation will not call Activate while that rule is
        /// broken.
        /// </summary>
        private static readonly Regex CodeRegex = new Regex(@"(?i)(^CMC|cmc)[0-9]{4}[-][0-9]{4}[-][0-9]{4}[-][0-9]{4}[-][0-9]{4}", RegexOptions.IgnoreCase);
        /// <summary>
        /// Recognizes the UKSRET prefix with five four-digit groups. A match switches a Ready
        /// window into the universal-key form that also asks for UserName and UserMail. A paste
        /// that leaves a matching code is not activated automatically.
        /// </summary>
        private static readonly Regex CodeUksRegex = new Regex(@"(?i)(^UKSRET|uksret)[0-9]{4}[-][0-9]{4}[-][0-9]{4}[-][0-9]{4}[-][0-9]{4}", RegexOptions.IgnoreCase);
        private static readonly Regex MailRegex = new Regex(@"\A[A-Z0-9._%+-]+@[A-Z0-9.-]+\.[A-Z]{2,4}\z", RegexOptions.IgnoreCase);
        /// <summary>
        /// Accepts two or more characters drawn only from letters, whitespace, commas, periods,
        /// apostrophes and hyphens. For example, Jo passes, J fails on length, and R2 fails because
        /// of the digit.
        /// </summary>
        private static readonly Regex NameRegex = new Regex(@"^[a-zA-Z ,.'\s-]{2,}$", RegexOptions.IgnoreCase);
        /// <summary>
        /// Used only on the manual-cleanup path, to resolve the shell view model and move its left
        /// menu.
        /// </summary>
        private readonly IUnityContainer container;
        /// <summary>
        /// Each worker thread that Activate starts takes this lock, so two attempts never run
        /// ActivateCore at the same time. A later attempt waits until the earlier one leaves the
        /// lock, then checks IsActivated again.
        /// </summary>
        private readonly object lockActiavtion = new object();
        /// <summary>
        /// Character cap that the AutorunAppName getter applies before it adds the ellipsis.
        /// </summary>
        private readonly int trimLimit = 35;
        /// <summary>
        /// Holds the rule state for the three input fields. The Validation methods update it from
        /// the setters, TryActivation and the indexer read it, and SetEnterCode clears it before
        /// emptying the fields.
        /// </summary>
        private readonly ValidationHandler validationHandler = new ValidationHandler();
        private string actiavtionCode;
        private ICommand activateCommand;
        private string activationDescription;
        private ActivationKeyType activationKeyWindowsType;
        private string autorunAppName;
        private double availableMyComputerClean;
        private double availableRegistryClean;

        private ICommand closeCommand;
        /// <summary>
        /// Set in WindowLoaded from the event sender. The close paths do nothing while it is still
        /// null.
        /// </summary>
        private Window currentWindow;
        private ICommand enterKeyCommand;
        private ICommand goToSupportCommand;
        /// <summary>
        /// SetNewWindows stores the caller's label here, then replaces it with the label built by
        /// GetActivationFlowEventLabel. The analytics events and ByLicense all read the replaced
        /// value.
        /// </summary>
        private string eventLabel;
        private ICommand facebookCommand;
        private ICommand goToStoreCommand;
        /// <summary>
        /// Set only by GoToManualCleanupForFreeAndClose, just before it closes the window, so that
        /// WindowClosing skips the close-window event for that path.
        /// </summary>
        private bool isClosedProgrammatically;

        private InAppAbTestVariant inAppAbTestVariant;
        private string infoText;
        private bool isDisableEnable;
        private bool isEnterCodeTextBoxFocused;
        private bool isError;
        private bool isShowErrorLeanMore;

        private bool isUserMailTextBoxFocused;
        private bool isUserNameTextBoxFocused;
        private ICommand learnMoreCommand;
        private double limitMyComputerClean;
        private double limitRegistryClean;
        private string onlineStoreButtonText;
        private string onlineStoreDescriptionText;
        /// <summary>
        /// TryActivation sets this when a rule is broken. While it is set, the indexer reports
        /// errors even for a focused box and copies the error into InfoText; the indexer clears it
        /// as it answers.
        /// </summary>
        private bool pressEnter;
        private bool runDoneActivationAnimation;
        private bool runEnterKeyAnimation;
        private bool runFirstStartAnimation;
        private bool runGoNormalKeyAnimation;
        private bool runGoUksKeyAnimation;
        private bool runStartAnimation;
        /// <summary>
        /// Guards the TotalSales event, so each view model sends it at most once even if
        /// ActComplited reports success more than once.
        /// </summary>
        private bool sendActivate;
        /// <summary>
        /// The last worker that Activate started. A new attempt aborts it before starting its own.
        /// </summary>
        private Thread tryActivationThread;

        private ICommand tweeterCommand;
        private UniversalActivationContent universalActivationContent;
        private UniversalActivationStep universalActivationWindowsStep;
        private UniversalActivationTime universalActivationWindowsTime;
        private UniversalActivationType universalActivationWindowsType;

        private string userMail;
        private string userName;
        private bool waitToActivation;
        private double windowHeight;
        private ICommand renewSubscriptionCommand;

        public string ActiavtionCode
        {
            get => actiavtionCode;
            set
            {
                actiavtionCode = value;
                RaisePropertyChanged(nameof(ActiavtionCode));

                // Validation runs first so that TryActivation, reached through
                // CheckOdrActiavtionCode, sees the rule for the new text. The form switch comes
                // before that check because an UKSRET code also contains a match for CodeOdrRegex,
                // so such a code is tried with the universal-key fields already in place. Each
                // edit then resets the info line to the default prompt and clears the error flag.
                ValidationActiavtionCode();
                CheckUserActiavtionCode();
                CheckOdrActiavtionCode();
                SetInfoTex(App.CurrentApp.Locale.IfYouHave);
            }
        }

        /// <summary>
        /// Each activation window builds its own view model with the program's container; the
        /// window's buttons run the click handlers below.
        /// </summary>
        public UniversalActivationViewModel(IUnityContainer container)
        {
            this.container = container;
            // CanActivateCommand makes the button inert while an attempt runs or once the app is
            // activated. ActComplited asks WPF to query it again when the attempt ends.
            ActivateCommand = new CommandModel(ActivateClickCommand, CanActivateCommand);
            CloseCommand = new CommandModel(CloseClickCommand);
            EnterKeyCommand = new CommandModel(EnterKeyClickCommand);
            RenewSubscriptionCommand = new CommandModel(RenewSubscriptionClickCommand);
            GoToSupportCommand = new CommandModel(GoToSupportClickCommand);
            FacebookCommand = new CommandModel(Facebook_onClick);
            GoToManualCleanupForFreeAndCloseCommand = new CommandModel(GoToManualCleanupForFreeAndClose);
            GoToStoreCommand = new CommandModel(GoToStoreClickCommand);
            LearnMoreCommand = new CommandModel(LearnMoreClickCommand);
            TweeterCommand = new CommandModel(Tweeter_onClick);
        }

        /// <summary>
        /// SetNewWindows clears this and GoToManualCleanupForFreeAndClose sets it before the window
        /// closes, so code holding this view model can tell afterwards that the user chose manual
        /// cleanup.
        /// </summary>
        public bool IsManualCleanupForFree { get; set; }
        
        public ICommand ActivateCommand
        {
            get => activateCommand;
            set
            {
                activateCommand = value;
                RaisePropertyChanged(nameof(ActivateCommand));
            }
        }

        public string ActivationDescription
        {
            get => activationDescription;
            set
            {
                activationDescription = value;
                RaisePropertyChanged(nameof(ActivationDescription));
            }
        }

        public ActivationKeyType ActivationKeyWindowsType
        {
            get => activationKeyWindowsType;
            set
            {
                activationKeyWindowsType = value;
                RaisePropertyChanged(nameof(ActivationKeyWindowsType));
            }
        }

        public string AutorunAppName
        {
            get
            {
                // Only the displayed value is shortened; the field keeps the full name. A
                // 40-character name shows as its first 35 characters plus three dots, and a null
                // name is returned unchanged.
                if (autorunAppName != null && autorunAppName.Length > trimLimit) return autorunAppName.Substring(0, trimLimit) + "...";
                return autorunAppName;
            }
            set
            {
                autorunAppName = value;
                RaisePropertyChanged(nameof(AutorunAppName));
            }
        }

        public double AvailableMyComputerClean
        {
            get => availableMyComputerClean;
            set
            {
                availableMyComputerClean = value;
                RaisePropertyChanged(nameof(AvailableMyComputerClean));
            }
        }

        /// <summary>
        /// Plain property with no change notification. SetNewWindows fills it with the item count
        /// its caller passes.
        /// </summary>
        public long AvailableMyComputerCleanCount { get; set; }

        public double AvailableRegistryClean
        {
            get => availableRegistryClean;
            set
            {
                availableRegistryClean = value;
                RaisePropertyChanged(nameof(AvailableRegistryClean));
            }
        }

        public ICommand CloseCommand
        {
            get => closeCommand;
            set
            {
                closeCommand = value;
                RaisePropertyChanged(nameof(CloseCommand));
            }
        }

        public ScreensAnalytics CurrentScreensAnalytics { get; set; }

        public ICommand EnterKeyCommand
        {
            get => enterKeyCommand;
            set
            {
                enterKeyCommand = value;
                RaisePropertyChanged(nameof(EnterKeyCommand));
            }
        }

        public ICommand RenewSubscriptionCommand
        {
            get => renewSubscriptionCommand;
            set
            {
                renewSubscriptionCommand = value;
                RaisePropertyChanged(nameof(RenewSubscriptionCommand));
            }
        }

        public ICommand GoToSupportCommand
        {
            get => goToSupportCommand;
            set
            {
                goToSupportCommand = value;
                RaisePropertyChanged(nameof(GoToSupportCommand));
            }
        }

        public string Error { get; }

        public ICommand FacebookCommand
        {
            get => facebookCommand;
            set
            {
                facebookCommand = value;
                RaisePropertyChanged(nameof(FacebookCommand));
            }
        }

        public ICommand GoToManualCleanupForFreeAndCloseCommand { get; set; }

        public ICommand GoToStoreCommand
        {
            get => goToStoreCommand;
            set
            {
                goToStoreCommand = value;
                RaisePropertyChanged(nameof(GoToStoreCommand));
            }
        }

        /// <summary>
        /// Raises PropertyChanged only when the variant actually changes.
        /// </summary>
        public InAppAbTestVariant InAppAbTestVariant
        {
            get => inAppAbTestVariant;
            set
            {
                if (inAppAbTestVariant != value)
                {
                    inAppAbTestVariant = value;
                    RaisePropertyChanged(nameof(InAppAbTestVariant));
                }
            }
        }

        public string InfoText
        {
            get => infoText;
            set
            {
                infoText = value;
                RaisePropertyChanged(nameof(InfoText));
            }
        }

        public bool IsDisableEnable
        {
            get => isDisableEnable;
            set
            {
                isDisableEnable = value;
                RaisePropertyChanged(nameof(IsDisableEnable));
            }
        }

        public bool IsEnterCodeTextBoxFocused
        {
            get => isEnterCodeTextBoxFocused;
            set
            {
                // When the same value is set again, the flag is first dropped to false and
                // announced, then set and announced again. Bound listeners therefore see a change
                // even for a repeated true, such as the one SetEnterCode writes on each reset.
                if (isEnterCodeTextBoxFocused == value)
                {
                    isEnterCodeTextBoxFocused = false;
                    RaisePropertyChanged(nameof(IsEnterCodeTextBoxFocused));
                }

                isEnterCodeTextBoxFocused = value;
                RaisePropertyChanged(nameof(IsEnterCodeTextBoxFocused));
            }
        }

        public bool IsError
        {
            get => isError;
            set
            {
                isError = value;
                RaisePropertyChanged(nameof(IsError));
            }
        }

        /// <summary>
        /// Computed on each read and never announced. It is true once the size to clean reaches
        /// twice UnlockWindowsHelper.Current.SizeCleanMyComputerB: if that value were 100, a size
        /// of 200 would show and 199 would not.
        /// </summary>
        public bool IsShowAvailableMyComputerClean => availableMyComputerClean >= UnlockWindowsHelper.Current.SizeCleanMyComputerB * 2;

        public bool IsShowErrorLeanMore
        {
            get => isShowErrorLeanMore;
            set
            {
                isShowErrorLeanMore = value;
                RaisePropertyChanged(nameof(IsShowErrorLeanMore));
            }
        }

        public bool IsUserMailTextBoxFocused
        {
            get => isUserMailTextBoxFocused;
            set
            {
                // Uses the same forced notification as the code box: a repeated value is announced
                // as false first, then as the new value.
                if (isUserMailTextBoxFocused == value)
                {
                    isUserMailTextBoxFocused = false;
                    RaisePropertyChanged(nameof(IsUserMailTextBoxFocused));
                }

                isUserMailTextBoxFocused = value;
                RaisePropertyChanged(nameof(IsUserMailTextBoxFocused));
            }
        }

        public bool IsUserNameTextBoxFocused
        {
            get => isUserNameTextBoxFocused;
            set
            {
                // Repeats the false-then-value notification that the other two focus flags use.
                if (isUserNameTextBoxFocused == value)
                {
                    isUserNameTextBoxFocused = false;
                    RaisePropertyChanged(nameof(IsUserNameTextBoxFocused));
                }

                isUserNameTextBoxFocused = value;
                RaisePropertyChanged(nameof(IsUserNameTextBoxFocused));
            }
        }

        public ICommand LearnMoreCommand
        {
            get => learnMoreCommand;
            set
            {
                learnMoreCommand = value;
                RaisePropertyChanged(nameof(LearnMoreCommand));
            }
        }

        public double LimitMyComputerClean
        {
            get => limitMyComputerClean;
            set
            {
                limitMyComputerClean = value;
                RaisePropertyChanged(nameof(LimitMyComputerClean));
            }
        }

        public double LimitRegistryClean
        {
            get => limitRegistryClean;
            set
            {
                limitRegistryClean = value;
                RaisePropertyChanged(nameof(LimitRegistryClean));
            }
        }

        public string OnlineStoreButtonText
        {
            get => onlineStoreButtonText;
            set
            {
                if (onlineStoreButtonText != value)
                {
                    onlineStoreButtonText = value;
                    RaisePropertyChanged(nameof(OnlineStoreButtonText));
                }
            }
        }

        public string OnlineStoreDescriptionText
        {
            get => onlineStoreDescriptionText;
            set
            {
                if (onlineStoreDescriptionText != value)
                {
                    onlineStoreDescriptionText = value;
                    RaisePropertyChanged(nameof(OnlineStoreDescriptionText));
                }
            }
        }

        public bool RunDoneActivationAnimation
        {
            get => runDoneActivationAnimation;
            set
            {
                runDoneActivationAnimation = value;
                RaisePropertyChanged(nameof(RunDoneActivationAnimation));
            }
        }

        public bool RunEnterKeyAnimation
        {
            get => runEnterKeyAnimation;
            set
            {
                runEnterKeyAnimation = value;
                RaisePropertyChanged(nameof(RunEnterKeyAnimation));
            }
        }

        public bool RunFirstStartAnimation
        {
            get => runFirstStartAnimation;
            set
            {
                // The done flag lives on ActivationApp, so it is shared beyond this view model.
                // The first set anywhere plays the first-start animation and marks it done; every
                // later set goes to RunStartAnimation instead and leaves this field unchanged.
                if (!ActivationApp.RunFirstStartAnimationDone)
                {
                    ActivationApp.RunFirstStartAnimationDone = true;
                    runFirstStartAnimation = value;
                    RaisePropertyChanged(nameof(RunFirstStartAnimation));
                }
                else
                {
                    RunStartAnimation = value;
                }
            }
        }

        public bool RunGoNormalKeyAnimation
        {
            get => runGoNormalKeyAnimation;
            set
            {
                runGoNormalKeyAnimation = value;
                RaisePropertyChanged(nameof(RunGoNormalKeyAnimation));
            }
        }

        public bool RunGoUksKeyAnimation
        {
            get => runGoUksKeyAnimation;
            set
            {
                runGoUksKeyAnimation = value;
                RaisePropertyChanged(nameof(RunGoUksKeyAnimation));
            }
        }

        public bool RunStartAnimation
        {
            get => runStartAnimation;
            set
            {
                runStartAnimation = value;
                RaisePropertyChanged(nameof(RunStartAnimation));
            }
        }

        public ICommand TweeterCommand
        {
            get => tweeterCommand;
            set
            {
                tweeterCommand = value;
                RaisePropertyChanged(nameof(TweeterCommand));
            }
        }

        public UniversalActivationContent UniversalActivationContent
        {
            get => universalActivationContent;
            set
            {
                universalActivationContent = value;
                RaisePropertyChanged(nameof(UniversalActivationContent));
            }
        }

        public UniversalActivationStep UniversalActivationWindowsStep
        {
            get => universalActivationWindowsStep;
            set
            {
                // Raises PropertyChanged only on a real change. SetActivationCompleted also checks
                // the step itself, so its completion animation starts only once.
                if (universalActivationWindowsStep != value)
                {
                    universalActivationWindowsStep = value;
                    RaisePropertyChanged(nameof(UniversalActivationWindowsStep));
                }
            }
        }

        public UniversalActivationTime UniversalActivationWindowsTime
        {
            get => universalActivationWindowsTime;
            set
            {
                universalActivationWindowsTime = value;
                RaisePropertyChanged(nameof(UniversalActivationWindowsTime));
            }
        }

        public UniversalActivationType UniversalActivationWindowsType
        {
            get => universalActivationWindowsType;
            set
            {
                if (universalActivationWindowsType != value)
                {
                    universalActivationWindowsType = value;
                    RaisePropertyChanged(nameof(UniversalActivationWindowsType));
                }
            }
        }

        public string UserMail
        {
            get => userMail;
            set
            {
                userMail = value;
                RaisePropertyChanged(nameof(UserMail));
                // Each change re-checks the address against MailRegex, so the rule follows the
                // latest text, including the empty string that SetEnterCode writes.
                ValidationUserMail();
            }
        }

        public string UserName
        {
            get => userName;
            set
            {
                userName = value;
                RaisePropertyChanged(nameof(UserName));
                // Each change re-checks the name against NameRegex. An empty name fails, because
                // the pattern needs at least two characters.
                ValidationUserName();
            }
        }

        public bool WaitToActivation
        {
            get => waitToActivation;
            set
            {
                waitToActivation = value;
                RaisePropertyChanged(nameof(WaitToActivation));
            }
        }

        public double WindowHeight
        {
            get => windowHeight;
            set
            {
                windowHeight = value;
                RaisePropertyChanged(nameof(WindowHeight));
            }
        }


        /// <summary>
        /// Hides an error while its box has focus and no refused attempt is pending, so the user is
        /// not flagged mid-typing. When pressEnter is set, the error is also written to InfoText as
        /// an error and the flag is cleared on that read.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                var error = string.Empty;
                switch (columnName)
                {
                    case nameof(ActiavtionCode):
                        // The code box shows its error once it loses focus, or at once after a
                        // refused attempt. Reading it with pressEnter set clears the flag whether
                        // or not the rule is broken.
                        if (!IsEnterCodeTextBoxFocused || pressEnter)
                        {
                            if (validationHandler.BrokenRuleExists(columnName))
                            {
                                if (pressEnter) SetInfoTex(validationHandler[columnName], true);
                                pressEnter = false;
                                return validationHandler[columnName];
                            }

                            pressEnter = false;
                        }

                        break;
                    case nameof(UserName):
                        // The name box clears pressEnter only when it has an error to report. With
                        // no broken rule, the flag stays set for the next field read.
                        if (IsUserNameTextBoxFocused && !pressEnter) break;
                        if (validationHandler.BrokenRuleExists(columnName))
                        {
                            if (pressEnter) SetInfoTex(validationHandler[columnName], true);
                            pressEnter = false;
                            return validationHandler[columnName];
                        }

                        break;
                    case nameof(UserMail):
                        // Follows the same focus rule as the code box, but clears pressEnter only
                        // when the mail rule is broken.
                        if (!IsUserMailTextBoxFocused || pressEnter)
                        {
                            if (validationHandler.BrokenRuleExists(columnName))
                            {
                                if (pressEnter) SetInfoTex(validationHandler[columnName], true);
                                pressEnter = false;
                                return validationHandler[columnName];
                            }
                        }

                        break;
                }

                // Empty text tells the binding that the field is valid.
                return error;
            }
        }

        /// <summary>
        /// Enter in the key box starts the same attempt as the Activate button, including the
        /// refresh of the name and mail errors in universal-key mode.
        /// </summary>
        public void ActivationTextBoxKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return) TryActivation();
        }

        /// <summary>
        /// Returns false once the app is activated or while WaitToActivation is set. Activate sets
        /// that flag; ActComplited and SetEnterCode clear it.
        /// </summary>
        public bool CanActivateCommand(object parameter)
        {
            if (ActivationApp.IsActivated) return false;
            return !WaitToActivation;
        }

        public void Refresh()
        {
            // Only the Activation step starts an animation. It goes through
            // RunFirstStartAnimation, so it is the first-start animation once and the normal start
            // animation afterwards.
            switch (UniversalActivationWindowsStep)
            {
                case UniversalActivationStep.Activation:
                   RunFirstStartAnimation = true;
                    break;
                case UniversalActivationStep.Ready:
                case UniversalActivationStep.ActivationComplete:

                    break;
                default:
                    // SetNewWindows brings every step onto the three listed here, so no other value
                    // reaches Refresh or the switches below.
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void SetNewWindows(
                ScreensAnalytics screensAnalytics,
                string eventGaLabel,
                UniversalActivationStep activationStep = UniversalActivationStep.Activation,
                UniversalActivationType activationType = UniversalActivationType.NotActivated,
                UniversalActivationTime activationTime = UniversalActivationTime.None,
                double sizeToBeCleaned = 0, 
                long countToBeCleaned = 0, 
                string autorunName = "")
        {
            // Callers name the steps of the one flow several ways: entering a key, done, or else
            // the first step.
            activationStep = activationStep switch
            {
                UniversalActivationStep.EnterKey or UniversalActivationStep.SubmitCode or UniversalActivationStep.Ready => UniversalActivationStep.Ready,
                UniversalActivationStep.Done or UniversalActivationStep.ActivationComplete => UniversalActivationStep.ActivationComplete,
                _ => UniversalActivationStep.Activation,
            };
            // Reset for each new configuration, so a previous manual-cleanup choice is not read
            // for this one.
            IsManualCleanupForFree = false;

            // An unactivated app that has a subscription is always shown as NoLicense, whatever
            // the caller asked for; GetActivationContent then picks the anonymous content for it.
            activationType = SelectedRightType(activationType);
            CurrentScreensAnalytics = screensAnalytics;
            eventLabel = eventGaLabel;

            // These values are written to the backing fields, so no PropertyChanged is raised here
            // for the sizes, count, autorun name or time. The registry size takes the same value
            // as the computer size.
            availableMyComputerClean = sizeToBeCleaned;
            AvailableMyComputerCleanCount = countToBeCleaned;
            availableRegistryClean = sizeToBeCleaned;
            autorunAppName = autorunName;

            universalActivationWindowsTime = activationTime;
            // Step and type go through their setters and must be set before the calls below.
            // Refresh reads the step, GetActivationContent reads the type, and SetupWindowHeight
            // reads the step and the content. The label needs both type and content, so it is
            // built last.
            UniversalActivationWindowsStep = activationStep;
            UniversalActivationWindowsType = activationType;

            Refresh();
            UniversalActivationContent = GetActivationContent();
            SetupWindowHeight();

            // The label is built from the caller's argument rather than the field, so calling this
            // twice with the same label adds the suffix only once. For example, "settings" with
            // SubscriptionTest content becomes "settings subscription test".
            eventLabel = GetActivationFlowEventLabel(eventGaLabel);
        }

        private UniversalActivationContent GetActivationContent()
        {
            // A NoLicense type always gets the anonymous content. Every other type takes its
            // content from ActivationContentResolver and the current user settings.
            if (UniversalActivationWindowsType == UniversalActivationType.NoLicense)
                return UniversalActivationContent.AnonymousActivation;

            return ActivationContentResolver.ResolveActivationContent(UserSettings.Current);
        }

        private void SetupWindowHeight()
        {
            // Every step other than Activation uses the language-based normal height; only the
            // Activation step varies the height by content.
            if (UniversalActivationWindowsStep != UniversalActivationStep.Activation)
            {
                WindowHeight = GetNormalSize();
                return;
            }

            switch (UniversalActivationContent)
            {
                case UniversalActivationContent.RegularLicense:
                case UniversalActivationContent.Trial:
                    WindowHeight = GetNormalSize();
                    break;
                case UniversalActivationContent.TierTest:
                    // The two test contents use fixed heights that do not depend on the interface
                    // language.
                    WindowHeight = 521;
                    break;
                case UniversalActivationContent.SubscriptionTest:
                    WindowHeight = 459;
                    break;
                case UniversalActivationContent.AnonymousActivation:
                    WindowHeight = GetNormalSize();
                    break;
                default:
                    // A content value not listed here throws, and SetNewWindows passes the
                    // exception on to its caller.
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void TextBox_OnLoaded(object sender, RoutedEventArgs e)
        {
            // Each text box that raises Loaded with this handler gets OnPaste attached. A sender
            // that is not a TextBox is ignored.
            var textBox = sender as System.Windows.Controls.TextBox;
            if (textBox != null) DataObject.AddPastingHandler(textBox, OnPaste);
        }

        public void UniversalActivationView_KeyDown(object sender, KeyEventArgs e)
        {
            // Escape closes the window without setting isClosedProgrammatically, so WindowClosing
            // still sends the close event when the app is not activated.
            if (e.Key == Key.Escape)
            {
                var win = sender as Window;
                if (sender is Window) win.Close();
            }
        }

        public void UniversalActivationView_OnMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Called from a left-button press, as DragMove requires, so the user can move the
            // window by dragging it. A sender that is not a window is ignored.
            var win = sender as Window;
            if (sender is Window) win.DragMove();
        }

        public void WatermarkActivationKeyTextBox_OnRealTextChached(object sender, StringEventArgs e)
        {
        }

        public void WindowClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Sends the close event only while the app is still unactivated and the close did not
            // come from the manual-cleanup path. This handler does not cancel the close.
            if (!ActivationApp.IsActivated)
                if (!isClosedProgrammatically)
                    AnalyticsTracker.Current.SendEvent(CurrentScreensAnalytics, CategoryAnalytics.Popup, ActionAnalytics.CloseActivationWindow, eventLabel);
        }

        public void WindowLoaded(object sender, RoutedEventArgs e)
        {
            var win = sender as Window;
            // Stores the window for the close commands. The open event is sent on every load.
            if (win != null) currentWindow = win;
            AnalyticsTracker.Current.SendEvent(CurrentScreensAnalytics, CategoryAnalytics.Popup, ActionAnalytics.OpenActivationWindow, eventLabel);

            switch (UniversalActivationWindowsStep)
            {
                case UniversalActivationStep.Ready:
                    // In the Ready step, only the ordinary-key form is reset on load. The
                    // universal-key form keeps its fields, and any other key type throws.
                    switch (ActivationKeyWindowsType)
                    {
                        case ActivationKeyType.UniversalKey:
                            break;
                        case ActivationKeyType.OrdinartKeys:
                            SetEnterCode();
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    break;
                case UniversalActivationStep.Activation:
                case UniversalActivationStep.ActivationComplete:

                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private UniversalActivationType SelectedRightType(UniversalActivationType activationType)
        {
            // An unactivated app with a subscription maps to NoLicense; every other case keeps the
            // caller's type.
            if (!ActivationApp.IsActivated && ActivationApp.HasSubscription())
                return UniversalActivationType.NoLicense;

            return activationType;
        }

        private void ActComplited(ActivationEventArgs e)
        {
            // Cleared before either outcome so CanActivateCommand allows a new attempt. The
            // re-query is posted to the application dispatcher so it runs on the UI thread, and
            // any exception from it is swallowed.
            WaitToActivation = false;

            if (Application.Current != null)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, (ThreadStart)(() =>
                {
                    try
                    {
                        CommandManager.InvalidateRequerySuggested();
                    }
                    catch
                    {

                    }
                }));
            }

            if (e.Activated)
            {
                // Success moves the window to ActivationComplete. The sales event also needs
                // ActivationApp.IsActivated and is sent once, while the activation report below is
                // sent for every success.
                SetActivationCompleted();
                if (ActivationApp.IsActivated && !sendActivate)
                {
                    sendActivate = true;

                    var analyticsEvent = new Alvario.Infrastructure.AnalyticsEvents.AnalyticsEvent
                    {
                        IsMixPanelOnly = true,
                        MixpanelEvent = MixpanelEventAnalytics.TotalSales,
                        MixpanelProperty = MixpanelPropertyAnalytics.TotalPostSale
                    };

                    // Maps the window type to the sales value. Only the ten listed types have a
                    // value; any other type, such as AppsActivate, reaches the default and throws
                    // ArgumentOutOfRangeException.
                    switch (UniversalActivationWindowsType)
                    {
                        case UniversalActivationType.DownloadTheFileToClean:
                            analyticsEvent.MixpanelValue = MixpanelValueAnalytics.CleanMyPc;
                            break;
                        case UniversalActivationType.LeftMenuSpaceActivate:
                            analyticsEvent.MixpanelValue = MixpanelValueAnalytics.MyComputer;
                            break;
                        case UniversalActivationType.ButtonChangebleSpaceActivate:
                            analyticsEvent.MixpanelValue = MixpanelValueAnalytics.Twofish;
                            break;
                        case UniversalActivationType.ShowDiagramActivate:
                            analyticsEvent.MixpanelValue = MixpanelValueAnalytics.GBCharts;
                            break;
                        case UniversalActivationType.ButtonCleanRegistry:
                            analyticsEvent.MixpanelValue = MixpanelValueAnalytics.CleanRegistry;
                            break;
                        case UniversalActivationType.ButtonUniInstallActivate:
                            analyticsEvent.MixpanelValue = MixpanelValueAnalytics.UninstallManager;
                            break;
                        case UniversalActivationType.LeftMenuMyCompInstallActivate:
                            analyticsEvent.MixpanelValue = MixpanelValueAnalytics.UninstallManagerLeftMenu;
                            break;
                        case UniversalActivationType.AutorunActivate:
                            analyticsEvent.MixpanelValue = MixpanelValueAnalytics.StartupManager;
                            break;
                        case UniversalActivationType.NotActivated:
                            analyticsEvent.MixpanelValue = MixpanelValueAnalytics.AppNotActivated;
                            break;
                        case UniversalActivationType.NoLicense:
                            analyticsEvent.MixpanelValue = MixpanelValueAnalytics.NoLicense;
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }

                    AnalyticsTracker.Current.SendEvent(analyticsEvent);
                }

                // ReSharper disable once ObjectCreationAsStatement
                new Thread(() =>
                {
                    // Sent from a new thread that copies this thread's cultures, so ActComplited
                    // returns without waiting for the report. No reference to that thread is kept.
                    ActivationAppServiceAsCallback.SendReportActivated();
                })
                {
                    CurrentCulture = Thread.CurrentThread.CurrentCulture,
                    CurrentUICulture = Thread.CurrentThread.CurrentUICulture
                }.Start();
                return;
            }

            // On failure, a Ready window in universal-key mode falls back to the ordinary-key form
            // and plays its animation.
            if (UniversalActivationWindowsStep == UniversalActivationStep.Ready)
                if (ActivationKeyWindowsType == ActivationKeyType.UniversalKey)
                {
                    ActivationKeyWindowsType = ActivationKeyType.OrdinartKeys;
                    RunGoNormalKeyAnimation = true;
                }

            // A license-use-limit error switches the store texts to the more-licenses wording and
            // sets IsShowErrorLeanMore along with the error text.
            var isLicenseLimitError = e.ServerErrorType == ServerErrorTypes.LicenentUseLimitedReached;
            SetOnlineStoretext(isLicenseLimitError);
            // Codes 0 and 777 carry their text in e.Message; every other code picks a localized
            // message.
            if (e.ActivationError == 0 || e.ActivationError == 777)
            {
                // The message is encoded as UTF-16 bytes, converted to UTF-8 bytes with
                // Encoding.Convert, and decoded as UTF-8 into a new string that becomes the error
                // text.
                var utf8 = Encoding.UTF8;
                var utf16 = Encoding.Unicode;
                var utf8Bytes = utf16.GetBytes(e.Message);
                var utf16Bytes = Encoding.Convert(utf16, utf8, utf8Bytes);
                var chars = new char[utf8.GetCharCount(utf16Bytes, 0, utf16Bytes.Length)];
                var charCount = utf8.GetChars(utf16Bytes, 0, utf16Bytes.Length, chars, 0);
                var s = new string(chars);
                SetInfoTex(s, true, isLicenseLimitError);
            }
            else
            {
                // The codes in this table start at 1, so error 3 shows ActivationErrors[2]. When
                // e.Values is set, that message is then used as a format string filled from
                // e.Values; for example, "{0} left" with 2 gives "2 left".
                SetInfoTex(App.CurrentApp.Locale.ActivationErrors[e.ActivationError - 1], true, isLicenseLimitError);
                if (e.Values != null)
                    SetInfoTex( string.Format(InfoText, e.Values), true, isLicenseLimitError);
            }
        }

        private void Activate(bool isUks = false)
        {
            // The callback is assigned again on each attempt, so ActivationApp reports to this
            // view model. WaitToActivation disables the Activate command until ActComplited runs.
            ActivationApp.ActivationCompleted = ActComplited;
            WaitToActivation = true;

            try
            {
                // Stops the previous attempt's thread. Any exception is swallowed, including the
                // one on the first call, when the field is still null.
                tryActivationThread.Abort();
            }
            catch
            {

            }

            tryActivationThread = new Thread(obj =>
            {
                // Inside the lock, the attempt is skipped if the app has been activated in the
                // meantime, for example by an earlier attempt that held the lock.
                lock (lockActiavtion)
                {
                    if (!ActivationApp.IsActivated)
                    {
                        // Waits a random 1000 to 2999 milliseconds before contacting
                        // ActivationApp, since Random.Next excludes its upper bound.
                        Thread.Sleep(new Random().Next(1000, 3000));
                        // A universal key passes the parts of UserName and UserMail and sets the
                        // final flag. An ordinary key passes only the code, with nulls for the
                        // rest.
                        if (isUks)
                        {
                            var telephoneNumber = string.Empty;
                            var city = string.Empty;

                            // UserName is split on single spaces and empty parts are skipped, so
                            // extra spaces between words do not produce empty values.
                            var userNameSplit = UserName.Split(' ');
                            var i = 0;
                            foreach (var userSplit in userNameSplit)
                            {
                                var userSplitTemp = userSplit.Trim();
                                if (!string.IsNullOrEmpty(userSplitTemp))
                                {
                                    if (i == 0)
                                    {
                                        telephoneNumber = userSplitTemp;
                                        i++;
                                    }
                                    if (i == 1)
                                        city = userSplitTemp;
                                }
                            }

                            ActivationApp.ActivateCore(
                                CurrentScreensAnalytics,
                                eventLabel,
                                ActiavtionCode,
                                telephoneNumber,
                                city,
                                UserMail,
                                true);
                        }
                        else
                        {
                            ActivationApp.ActivateCore(
                                CurrentScreensAnalytics,
                                eventLabel,
                                ActiavtionCode,
                                null,
                                null,
                                null);
                        }
                    }
                }
            })
            {
                CurrentCulture = Thread.CurrentThread.CurrentCulture,
                CurrentUICulture = Thread.CurrentThread.CurrentUICulture
            };
            // The code is passed as the thread argument, but the body reads ActiavtionCode,
            // UserName and UserMail when it runs, after the lock and the delay. Any edits made in
            // the meantime are the ones sent.
            tryActivationThread.Start(ActiavtionCode);
        }

        private void ActivateClickCommand(object obj)
        {
            // Takes the same path as pressing Enter in the key box.
            TryActivation();
        }

        private void ByLicense(string extraLabel)
        {
            // Builds the Pay label from the trimmed eventLabel. With "scan", extraLabel renewBtn
            // gives "scan renewBtn", ButtonRenewSubscription gives "scan", any other label X gives
            // "scan X", and an empty label leaves "scan".
            var extraLabelNormaliz = eventLabel.Trim();
            if (!string.IsNullOrEmpty(extraLabel) && extraLabel.Equals("renewBtn", StringComparison.OrdinalIgnoreCase))
                extraLabelNormaliz += " renewBtn";
            else if (!string.IsNullOrEmpty(extraLabel) && !extraLabel.Equals("ButtonRenewSubscription", StringComparison.OrdinalIgnoreCase))
                extraLabelNormaliz = extraLabelNormaliz + " " + extraLabel;
            

            AnalyticsTracker.Current.SendEvent(
                CurrentScreensAnalytics,
                CategoryAnalytics.Popup,
                ActionAnalytics.Pay,
                extraLabelNormaliz);

            // The link depends on the content variant and the raw extraLabel. If no browser link
            // can be started, the site-unreachable message is shown over the main window.
            if (!HelpfulClass.SafeStartBrowserLink(GetTdsLink(extraLabel)))
                MessageManager.ShowMessage(MessageTypes.SiteUnreachable, Application.Current.MainWindow);
        }

        private void CheckOdrActiavtionCode()
        {
            // Any text that contains a RET-style code starts an attempt at once, with the same
            // rule checks as a button press.
            if (CodeOdrRegex.Match(ActiavtionCode).Success)
            {
                TryActivation();
            }
        }

        private void CheckUserActiavtionCode()
        {
            // Only a Ready window switches forms. An UKSRET code moves ordinary keys to the
            // universal form and any other text moves a universal form back, each with its own
            // animation; other steps leave the key type alone.
            if (CodeUksRegex.Match(ActiavtionCode).Success)
            {
                if (UniversalActivationWindowsStep == UniversalActivationStep.Ready)
                    if (ActivationKeyWindowsType == ActivationKeyType.OrdinartKeys)
                    {
                        ActivationKeyWindowsType = ActivationKeyType.UniversalKey;
                        RunGoUksKeyAnimation = true;
                    }
            }
            else
            {
                if (UniversalActivationWindowsStep == UniversalActivationStep.Ready)
                    if (ActivationKeyWindowsType == ActivationKeyType.UniversalKey)
                    {
                        ActivationKeyWindowsType = ActivationKeyType.OrdinartKeys;
                        RunGoNormalKeyAnimation = true;
                    }
            }
        }

        private void CloseClickCommand(object obj)
        {
            // Closes without marking the close as programmatic, so WindowClosing can still send
            // its event. Exceptions from Close are swallowed.
            if (currentWindow != null)
                try
                {
                    currentWindow.Close();
                }
                catch (Exception)
                {
                    // ignored
                }
        }

        private void EnterKeyClickCommand(object obj)
        {
            // A string parameter names the clicked button, and a non-empty one first runs the
            // purchase flow through ByLicense. A null parameter sends the EnterCode event instead,
            // and a non-string parameter sends nothing. In every case the height and the entry
            // form are then reset.
            if (obj != null)
            {
                var extraLabel = obj as string;
                if (!string.IsNullOrEmpty(extraLabel)) ByLicense(extraLabel);
            }
            else
            {
                AnalyticsTracker.Current.SendEvent(
                    CurrentScreensAnalytics,
                    CategoryAnalytics.Popup,
                    ActionAnalytics.EnterCode,
                    eventLabel);
            }

            WindowHeight = GetNormalSize();
            SetEnterCode();
        }

        private void RenewSubscriptionClickCommand(object obj)
        {
            // With an active licence there is nothing to renew, so the window just closes.
            if(ActivationApp.HasActiveLicence())
            {
                CloseClickCommand(null);
                return;
            }

            var extraLabel = obj as string;
            RenewSubscription(extraLabel);
        }

        private void RenewSubscription(string extraLabel)
        {
            // Sends the Prolong event with the trimmed label, then opens the renewal store link,
            // falling back to the site-unreachable message.
            var extraLabelNormaliz = eventLabel.Trim();

            AnalyticsTracker.Current.SendEvent(
                CurrentScreensAnalytics,
                CategoryAnalytics.Popup,
                ActionAnalytics.Prolong,
                extraLabelNormaliz);

            if (!HelpfulClass.SafeStartBrowserLink(TdsLinks.GetLink("OnlineStoreRC")))
                MessageManager.ShowMessage(MessageTypes.SiteUnreachable, Application.Current.MainWindow);
        }

        private void GoToSupportClickCommand(object obj)
        {
            // The support event is sent whether or not the link opened.
            if (!HelpfulClass.SafeStartBrowserLink(TdsLinks.GetLink("Support")))
                MessageManager.ShowMessage(MessageTypes.SiteUnreachable, Application.Current.MainWindow);
            AnalyticsTracker.Current.SendEvent(CurrentScreensAnalytics, CategoryAnalytics.Popup,
                ActionAnalytics.GoToSuppor, eventLabel);
        }

        private void Facebook_onClick(object obj)
        {
            SocialHelper.FacebookLike(ScreensAnalytics.F_LICENSE);
        }

        private double GetNormalSize()
        {
            // Base height is 397. The six listed interface languages get 40 more, 437 in all, and
            // every other language keeps 397.
            double height = 397;

            switch (UserSettings.Current.InterfaceLanguage)
            {
                case Language.BulgarianCode:
                    return height + 40;
                case Language.PolishCode:
                    return height + 40;
                case Language.CzechCode:
                    return height + 40;
                case Language.TurkishCode:
                    return height + 40;
                case Language.SpanishCode:
                    return height + 40;
                case Language.GermanCode:
                    return height + 40;
                default:
                    return height;
            }
        }

        private void GoToManualCleanupForFreeAndClose(object obj)
        {
            // The flag is set before closing, so it is already true when the close handlers run.
            // isClosedProgrammatically stops WindowClosing from sending the close event.
            IsManualCleanupForFree = true;

            if (currentWindow != null)
            {
                try
                {
                    isClosedProgrammatically = true;
                    currentWindow.Close();
                }
                catch
                {
                }
            }

            // Three window types lead on to a shell screen: ShowDiagramActivate calls
            // LeftMenuSelectedMyComputerAndShowManullyRemove, ButtonCleanRegistry calls
            // LeftMenuSelectedRegistryAndShowManullyRemove, and AutorunActivate calls
            // LeftMenuSelectedPrivacyGuardAndShowManullyRemove. Each of the three sends
            // RemoveInManualMode; other types only close the window.
            if (UniversalActivationWindowsType == UniversalActivationType.ShowDiagramActivate)
            {
                try
                {
                    // The resolved shell must be the concrete ShellViewModelModel. Any other
                    // implementation, or a failed resolve, skips the navigation but still sends
                    // the event.
                    var svm = container.Resolve<IShellViewModel>() as ViewModel.Shell.ShellViewModelModel;
                    if (svm != null)
                        svm.LeftMenuSelectedMyComputerAndShowManullyRemove();
                }
                catch
                {
                }

                AnalyticsTracker.Current.SendEvent(
                    CurrentScreensAnalytics,
                    CategoryAnalytics.Popup,
                    ActionAnalytics.RemoveInManualMode,
                    eventLabel);
            }
            else if (UniversalActivationWindowsType == UniversalActivationType.ButtonCleanRegistry)
            {
                try
                {
                    var svm = container.Resolve<IShellViewModel>() as ViewModel.Shell.ShellViewModelModel;
                    if (svm != null)
                        svm.LeftMenuSelectedRegistryAndShowManullyRemove();
                }
                catch
                {
                }

                AnalyticsTracker.Current.SendEvent(
                    CurrentScreensAnalytics,
                    CategoryAnalytics.Popup,
                    ActionAnalytics.RemoveInManualMode,
                    eventLabel);
            }
            else if (UniversalActivationWindowsType == UniversalActivationType.AutorunActivate)
            {
                try
                {
                    var svm = container.Resolve<IShellViewModel>() as ViewModel.Shell.ShellViewModelModel;
                    if (svm != null)
                        svm.LeftMenuSelectedPrivacyGuardAndShowManullyRemove();
                }
                catch
                {
                }

                AnalyticsTracker.Current.SendEvent(
                    CurrentScreensAnalytics,
                    CategoryAnalytics.Popup,
                    ActionAnalytics.RemoveInManualMode,
                    eventLabel);
            }
        }

        private void GoToStoreClickCommand(object obj)
        {
            // Opens the store with an empty extra label, so the Pay event carries only eventLabel
            // and the test contents ask for their link with a false button match.
            ByLicense(string.Empty);
        }

        private void LearnMoreClickCommand(object obj)
        {
            // Opens the pricing page without sending an analytics event.
            if (!HelpfulClass.SafeStartBrowserLink(TdsLinks.GetLink("Pricing")))
                MessageManager.ShowMessage(MessageTypes.SiteUnreachable, Application.Current.MainWindow);
        }

        private void OnPaste(object sender, DataObjectPastingEventArgs e)
        {
            // Only text pastes are handled; any other paste goes through the default handling.
            if (!e.SourceDataObject.GetDataPresent(DataFormats.Text, true))
                return;

            var text = e.SourceDataObject.GetData(DataFormats.Text) as string;
            if (text != null)
            {
                // Spaces and hyphens are removed, the default paste is cancelled and the whole box
                // text is replaced rather than inserted at the caret. For example, pasting
                // "CMC1234-5678" leaves "CMC12345678".
                text = text.Replace(" ", string.Empty).Replace("-", string.Empty);
                e.CancelCommand();
                
                var textBox = sender as System.Windows.Controls.TextBox;
                if (textBox != null) textBox.Text = text;
            }

            // The check is posted to the dispatcher, so it runs after this handler returns. Unless
            // the code is an UKSRET code, an attempt starts without the universal-key name and
            // mail refresh.
            if (Application.Current != null)
            {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, (System.Action)(() =>
                {
                    try
                    {
                        var uks = CodeUksRegex.Match(ActiavtionCode).Success;
                        if (!uks)
                            TryActivation(true);
                    }
                    catch
                    {
                    }
                }));
            }
        }

        private void SetActivationCompleted()
        {
            // Runs the completion animation only on the first switch to ActivationComplete, so
            // repeated success callbacks do not replay it.
            if (UniversalActivationWindowsStep != UniversalActivationStep.ActivationComplete)
            {
                UniversalActivationWindowsStep = UniversalActivationStep.ActivationComplete;
                RunDoneActivationAnimation = true;
            }
        }

        private void SetEnterCode()
        {
            // Rules are cleared and the three fields announced before they are emptied, so
            // bindings drop any errors on show. The setters then run their rules again on the
            // empty values.
            WaitToActivation = false;
            SetInfoTex(App.CurrentApp.Locale.IfYouHave);
            RunEnterKeyAnimation = true;
            validationHandler.Clear();
            RaisePropertyChanged(nameof(ActiavtionCode));
            RaisePropertyChanged(nameof(UserName));
            RaisePropertyChanged(nameof(UserMail));
            ActiavtionCode = string.Empty;
            UserName = string.Empty;
            UserMail = string.Empty;
            // Focus is requested for the code box, and the step is set to Ready last, after the
            // fields are already empty.
            IsEnterCodeTextBoxFocused = true;
            UniversalActivationWindowsStep = UniversalActivationStep.Ready;
        }

        private void SetInfoTex(string text, bool isError = false, bool showLearnMore = false)
        {
            // Every call sets all three values, so info text passed without flags also clears a
            // previous error and learn-more state.
            InfoText = text;
            IsError = isError;
            IsShowErrorLeanMore = showLearnMore;
        }

        private void SetOnlineStoretext(bool limitError = false)
        {
            // The limit error shows the more-licenses wording; any other outcome restores the
            // default store wording.
            if (limitError)
            {
                OnlineStoreDescriptionText = App.CurrentApp.Locale.WantOnSeveralComputers;
                OnlineStoreButtonText = App.CurrentApp.Locale.GetOneMoreLicense;
                return;
            }

            OnlineStoreDescriptionText = App.CurrentApp.Locale.AWDoNotHaveLicenseLey;
            OnlineStoreButtonText = App.CurrentApp.Locale.AWDoGetOneInStore;
        }

        private void TryActivation(bool fromTextBox = false)
        {
            // Re-announcing the code makes WPF read the indexer again, so the error it shows
            // reflects the latest rule.
            RaisePropertyChanged(nameof(ActiavtionCode));

            // From the button or Enter, a universal-key form also re-announces name and mail; the
            // paste path skips this step.
            if (!fromTextBox)
                if (UniversalActivationWindowsStep == UniversalActivationStep.Ready)
                    if (ActivationKeyWindowsType == ActivationKeyType.UniversalKey)
                    {
                        RaisePropertyChanged(nameof(UserName));
                        RaisePropertyChanged(nameof(UserMail));
                    }

            // Nothing happens outside the Ready step. When a needed rule is broken, pressEnter is
            // set and the fields are re-announced, so the indexer shows the errors even in a
            // focused box and puts one of them in InfoText.
            if (UniversalActivationWindowsStep == UniversalActivationStep.Ready)
            {
                if (ActivationKeyWindowsType == ActivationKeyType.OrdinartKeys)
                {
                    if (!validationHandler.BrokenRuleExists(nameof(ActiavtionCode)))
                        Activate();
                    else
                    {
                        pressEnter = true;
                        RaisePropertyChanged(nameof(ActiavtionCode));
                    }
                }
                else if (ActivationKeyWindowsType == ActivationKeyType.UniversalKey)
                {
                    // The universal form needs all three rules unbroken before it activates.
                    if (!validationHandler.BrokenRuleExists(nameof(ActiavtionCode)) &&
                        !validationHandler.BrokenRuleExists(nameof(UserName)) &&
                        !validationHandler.BrokenRuleExists(nameof(UserMail)))
                        Activate(true);
                    else
                    {
                        pressEnter = true;
                        RaisePropertyChanged(nameof(ActiavtionCode));
                        RaisePropertyChanged(nameof(UserName));
                        RaisePropertyChanged(nameof(UserMail));
                    }
                }
            }
        }

        private void Tweeter_onClick(object obj)
        {
            SocialHelper.TwitterFollow(ScreensAnalytics.F_LICENSE);
        }

        private void ValidationActiavtionCode()
        {
            // Records the code rule with the localized serial-number message and a check of the
            // current text against CodeRegex.
            validationHandler.ValidateRule(nameof(ActiavtionCode), App.CurrentApp.Locale.ErrorSerialNumber,
                () => CodeRegex.Match(ActiavtionCode).Success);
        }

        private void ValidationUserMail()
        {
            // Records the mail rule with the localized invalid-email message and a check of the
            // current text against MailRegex.
            validationHandler.ValidateRule(nameof(UserMail), App.CurrentApp.Locale.InvalidEmail,
                () => MailRegex.Match(UserMail).Success);
        }

        private void ValidationUserName()
        {
            // Records the name rule with the localized invalid-name message and a check of the
            // current text against NameRegex.
            validationHandler.ValidateRule(nameof(UserName), App.CurrentApp.Locale.InvalidName,
                () => NameRegex.Match(UserName).Success);
        }

        private string GetTdsLink(string label)
        {
            string link;
            // Test contents choose between two links by whether the label names their own buy
            // button, compared without regard to case. Every other content uses the plain buy link
            // and ignores the label.
            if (UniversalActivationContent == UniversalActivationContent.TierTest)
                link = TdsLinks.GetTierTestLink(label.Equals("ButtonBuyWithTierTest", StringComparison.OrdinalIgnoreCase));
            else if (UniversalActivationContent == UniversalActivationContent.SubscriptionTest)
                link = TdsLinks.GetSubscriptionTestLink(label.Equals("ButtonBuyWithSubscriptionTest", StringComparison.OrdinalIgnoreCase));
            else
                link = TdsLinks.GetBuyLink();
            return link;
        }

        /// <summary>
        /// Every type keeps the source label, the callers' types as well as the listed ones. The content variant then
        /// appends a suffix, for example "menu" becomes "menu tier test".
        /// </summary>
        private string GetActivationFlowEventLabel(string sourceEventLabel)
        {
            string label;
            switch (UniversalActivationWindowsType)
            {
                case UniversalActivationType.DownloadTheFileToClean:
                case UniversalActivationType.LeftMenuSpaceActivate:
                case UniversalActivationType.ButtonChangebleSpaceActivate:
                case UniversalActivationType.ShowDiagramActivate:
                case UniversalActivationType.ButtonCleanRegistry:
                case UniversalActivationType.AppsActivate:
                case UniversalActivationType.ButtonUniInstallActivate:
                case UniversalActivationType.LeftMenuMyCompInstallActivate:
                case UniversalActivationType.AutorunActivate:
                case UniversalActivationType.NotActivated:
                case UniversalActivationType.NoLicense:
                default:
                    label = sourceEventLabel;
                    break;
            }
            
            // The label is trimmed before the suffix is added, so " scan " becomes "scan" plus the
            // suffix. A null source label would throw here.
            label = label.Trim();

            switch (UniversalActivationContent)
            {
                // Regular and trial contents leave the label unchanged. A NoLicense window always
                // gets the anonymous content, and so the " anonymous" suffix.
                case UniversalActivationContent.RegularLicense:
                case UniversalActivationContent.Trial:
                    break;
                case UniversalActivationContent.TierTest:
                    label += " tier test";
                    break;
                case UniversalActivationContent.SubscriptionTest:
                    label += " subscription test";
                    break;
                case UniversalActivationContent.AnonymousActivation:
                    label += " anonymous";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return label;
        }
    }
}
