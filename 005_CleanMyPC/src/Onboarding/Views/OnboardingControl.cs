/*
 * Hosts one onboarding page at a time inside an overlay dialog, places it next to the shell's left
 * menu or in the centre, and animates it there through storyboard helpers. SetContent stores the
 * page and its IOverlayDialogContent view model, measures the page and then calls DrawContent.
 * DrawContent does nothing until the first SizeChanged has recorded the canvas size, and every
 * later resize redraws the current page with the stored measurements. A dictionary of flags
 * records which pages and menu views were already shown, so repeat visits skip the menu switch and
 * use an animation time of 50 instead of 250. Both close paths mark onboarding as finished in user
 * settings before the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using CleanMyPC.Common;
using CleanMyPC.Controls.WindowControls;
using CleanMyPC.Onboarding.Enums;
using CleanMyPC.Onboarding.Interfaces;
using CleanMyPC.Onboarding.PageViewModels;
using CleanMyPC.Onboarding.Views.Storyboards;
using CleanMyPC.ViewModel.Shell;
using Alvario.Infrastructure.Interfaces;
using static Alvario.PageIdentifiers;

namespace CleanMyPC.Onboarding.Views
{
    public partial class OnboardingControl : OverlayDialog
    {
        /// <summary>
        /// Each helper builds the storyboards for one kind of transition, and the constructor
        /// creates one instance of each for this control.
        /// </summary>
        private readonly CloseStoryboardHelper closeStoryboardHelper;
        private readonly ContentControl contentControl;
        private readonly DescriptionStoryboardHelper descriptionStoryboardHelper;
        private readonly SubscriptionStoryboardHelper subscriptionStoryboardHelper;
        private readonly WelcomeStoryboardHelper welcomeStoryboardHelper;
        /// <summary>
        /// Added to the measured page height in SetContent, so the dialog has room for the close
        /// button as well as the page.
        /// </summary>
        private readonly double closeButtonHeight = 30;
        /// <summary>
        /// Added to the content X before every open animation, so the dialog is drawn 10 units left
        /// of the computed position.
        /// </summary>
        private readonly double systemDropShadowChromeCorrectLeft = -10;
        /// <summary>
        /// Stays false until the first SizeChanged, and DrawContent returns early while it is false
        /// because the canvas size is still the constructor default.
        /// </summary>
        private bool isSizeInit = false;

        public OnboardingControl()
        {
            InitializeComponent();
            // Keeps the Content element as a ContentControl; SetContent places each page into it
            // and the canvas click handler reads the page back from it.
            contentControl = Content;

            closeStoryboardHelper = new CloseStoryboardHelper();
            descriptionStoryboardHelper = new DescriptionStoryboardHelper();
            subscriptionStoryboardHelper = new SubscriptionStoryboardHelper();
            welcomeStoryboardHelper = new WelcomeStoryboardHelper();

            SizeChanged += OnboardingControlSizeChanged;

            // Starting size of the dialog box before any storyboard animates ContentWidthProperty
            // and ContentHeightProperty.
            ContentWidth = 10;
            ContentHeight = 10;

            // Default canvas size, used only until OnboardingControlSizeChanged overwrites both
            // values with the real size.
            InputMainCanvasHeight = 646.5 + 38;
            InputMainCanvasWidth = 1067;

            MainCanvas.MouseLeftButtonDown += MainCanvasMouseLeftButtonDown;
        }

        /// <summary>
        /// Plays the storyboard named "MoveStoryboard" from the current page's resources when the
        /// canvas is pressed. Content that is not a UserControl, a page without that resource, and
        /// any exception thrown while starting it are all ignored.
        /// </summary>
        private void MainCanvasMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (contentControl != null)
                {
                    object? controlItemContent = contentControl.Content;

                    switch (controlItemContent)
                    {
                        case UserControl userControl
                            when userControl.TryFindResource("MoveStoryboard") is Storyboard findResource:
                            findResource.Begin();
                            break;
                    }
                }
            }
            catch
            {
            }
        }

        #region Dependency Properties

        public static readonly DependencyProperty ContentBracketProperty =
            DependencyProperty.Register(
                nameof(ContentBracket),
                typeof(Thickness),
                typeof(OnboardingControl),
                new UIPropertyMetadata(default(Thickness)));

        /// <summary>
        /// Defaults to Hidden; DrawContent makes it Visible for module descriptions and Collapsed
        /// for the welcome and subscription animations.
        /// </summary>
        public static readonly DependencyProperty ContentBracketVisibilityProperty =
            DependencyProperty.Register(
                nameof(ContentBracketVisibility),
                typeof(Visibility),
                typeof(OnboardingControl),
                new UIPropertyMetadata(Visibility.Hidden));

        public static readonly DependencyProperty ContentHeightProperty =
            DependencyProperty.Register(
                nameof(ContentHeight),
                typeof(double),
                typeof(OnboardingControl),
                new UIPropertyMetadata(0.0));

        public static readonly DependencyProperty ContentWidthProperty =
            DependencyProperty.Register(
                nameof(ContentWidth),
                typeof(double),
                typeof(OnboardingControl),
                new UIPropertyMetadata(0.0));

        /// <summary>
        /// Animated by the description storyboard, and reset to default for the welcome and
        /// subscription pages.
        /// </summary>
        public static readonly DependencyProperty OverlayHoleRectProperty =
            DependencyProperty.Register(
                nameof(OverlayHoleRect),
                typeof(Rect),
                typeof(OnboardingControl),
                new UIPropertyMetadata(default(Rect)));

        /// <summary>
        /// Set to the control's full actual size on each resize.
        /// </summary>
        public static readonly DependencyProperty OverlayRectProperty =
            DependencyProperty.Register(
                nameof(OverlayRect),
                typeof(Rect),
                typeof(OnboardingControl),
                new UIPropertyMetadata(default(Rect)));

        #endregion

        #region Properties

        public Thickness ContentBracket
        {
            get { return (Thickness) GetValue(ContentBracketProperty); }
            set { SetValue(ContentBracketProperty, value); }
        }

        public Visibility ContentBracketVisibility
        {
            get { return (Visibility) GetValue(ContentBracketVisibilityProperty); }
            set { SetValue(ContentBracketVisibilityProperty, value); }
        }

        public double ContentHeight
        {
            get { return (double) GetValue(ContentHeightProperty); }
            set { SetValue(ContentHeightProperty, value); }
        }

        public double ContentWidth
        {
            get { return (double) GetValue(ContentWidthProperty); }
            set { SetValue(ContentWidthProperty, value); }
        }

        public Rect OverlayHoleRect
        {
            get { return (Rect) GetValue(OverlayHoleRectProperty); }
            set { SetValue(OverlayHoleRectProperty, value); }
        }

        public Rect OverlayRect
        {
            get { return (Rect) GetValue(OverlayRectProperty); }
            set { SetValue(OverlayRectProperty, value); }
        }

        /// <summary>
        /// Measured page size from SetContent, with the close button height already included in the
        /// height.
        /// </summary>
        private double InputContentHeight { get; set; }
        private double InputContentWidth { get; set; }
        /// <summary>
        /// Canvas size, taken from the constructor defaults at first and then from every
        /// SizeChanged.
        /// </summary>
        private double InputMainCanvasHeight { get; set; }
        private double InputMainCanvasWidth { get; set; }
        private IOverlayDialogContent? OverlayDialogContent { get; set; }

        /// <summary>
        /// Keys are nameof names of pages and page view models; a missing key counts as not shown.
        /// </summary>
        private Dictionary<string, bool> ContentIsShown { get; set; } = new Dictionary<string, bool>();

        #endregion

        #region Methods

        /// <summary>
        /// Content whose DataContext is not an IOverlayDialogContent is shown but never positioned
        /// or animated. Otherwise the welcome and description flags are reset and the page is
        /// measured with unlimited space, so DesiredSize is its natural size rather than a size
        /// limited by the dialog. A desired size of 400 by 300, for example, is stored as 400 by
        /// 330.
        /// </summary>
        public void SetContent(UserControl content)
        {
            contentControl.Content = content;

            OverlayDialogContent = content.DataContext as IOverlayDialogContent;

            if (OverlayDialogContent != null)
            {
                SetShownStatus(nameof(WelcomePageViewModel), false);
                SetShownStatus(nameof(ModuleDescriptionPageViewModule), false);

                content.UpdateLayout();

                content.Measure(new Size(Double.PositiveInfinity, Double.PositiveInfinity));
                Size contentDesiredSize = content.DesiredSize;

                InputContentWidth = contentDesiredSize.Width;

                InputContentHeight = contentDesiredSize.Height + closeButtonHeight;

                DrawContent(OverlayDialogContent, InputContentWidth, InputContentHeight);
            }
        }

        /// <summary>
        /// Marks onboarding as finished before the page view model is told it is closing and before
        /// the base dialog closes.
        /// </summary>
        public override void Close()
        {
            UserSettings.Current.OnboardingFinishedSuccessfully = true;

            OverlayDialogContent!.OnPageClosing();
            base.Close();
        }

        /// <summary>
        /// The last module description page closes with the same shrinking storyboard as the close
        /// button. Any other page uses the finish storyboard on the canvas opacity. Both
        /// storyboards end by calling Close.
        /// </summary>
        public void ForceClose()
        {
            UserSettings.Current.OnboardingFinishedSuccessfully = true;

            if (OverlayDialogContent is ModuleDescriptionPageViewModule description)
            {
                if (description.PagePosition.IsLastOne)
                {
                    closeStoryboardHelper.CloseStoryboard(
                        this,
                        MainBorder,
                        MainGrid,
                        ContentHeightProperty,
                        ContentWidthProperty,
                        OpacityProperty,
                        InputMainCanvasWidth, Close);
                    return;
                }
            }

            closeStoryboardHelper.CloseFinishStoryboard(
                MainCanvas,
                OpacityProperty,
                Close);
        }

        /// <summary>
        /// Returns false for unknown ids, and also if the dictionary is null.
        /// </summary>
        protected bool GetShownStatus(string id)
        {
            if (ContentIsShown != null)
            {
                if (ContentIsShown.ContainsKey(id))
                {
                    return ContentIsShown[id];
                }
            }

            return false;
        }

        /// <summary>
        /// Overwrites any earlier value for the same id, and recreates the dictionary if it is
        /// null.
        /// </summary>
        protected void SetShownStatus(string id, bool status)
        {
            if (ContentIsShown == null)
            {
                ContentIsShown = new Dictionary<string, bool>();
            }

            ContentIsShown[id] = status;
        }

        #endregion

        #region EventHandlers

        private void CloseButtonClick(object sender, RoutedEventArgs e)
        {
            closeStoryboardHelper.CloseStoryboard(
                this,
                MainBorder,
                MainGrid,
                ContentHeightProperty,
                ContentWidthProperty,
                OpacityProperty,
                InputMainCanvasWidth, Close
            );
        }

        #endregion

        #region DrawContent

        /// <summary>
        /// Works out where the page goes and starts the storyboard for its animation type.
        /// Menu-anchored pages also switch the shell's left menu the first time their page is
        /// shown. width and height are the measured page size, and the method returns without
        /// drawing until a size change has been seen.
        /// </summary>
        private void DrawContent(IOverlayDialogContent overlayDialogContent, double width, double height)
        {
            if (!isSizeInit)
            {
                return;
            }

            double xContent = 0;
            double yContent = 0;

            double y = 0;
            Rect overlayHoleRect = OverlayHoleRect;
            int animationsTime = 250;

            // Only with the shell view model as DataContext are a position and a menu selection
            // computed; otherwise x and y stay 0 and the animation starts from the top-left
            // corner.
            if (this.DataContext is ShellViewModelModel shellViewModelModel)
            {
                Point contentPosition = GetContentPosition(overlayDialogContent);

                y = contentPosition.Y;
                yContent = contentPosition.Y;
                xContent = contentPosition.X;

                switch (overlayDialogContent.AnchorType)
                {
                    case AnchorOverlayDialogContentType.MyComputer:

                        // On the first visit the hole starts with zero width at the anchor top, so
                        // the description storyboard grows it out from the left edge. On later
                        // visits the existing hole is kept and the animation is short.
                        if (!GetShownStatus(nameof(MyComputerPage)))
                        {
                            SetShownStatus(nameof(MyComputerPage), true);

                            overlayHoleRect = new()
                            {
                                X = 0,
                                Y = y,
                                Height = 63,
                                Width = 0
                            };

                            shellViewModelModel.LeftMenuSelectedMyComputerView();
                        }
                        else
                        {
                            animationsTime = 50;
                        }

                        break;

                    case AnchorOverlayDialogContentType.MultipleUninstall:

                        // Lower menu anchors raise the box by 60 while yContent keeps the anchor
                        // top. For Autorun, for example, GetTopPosition gives 288, so y becomes
                        // 228 and the highlight stays at 288.
                        y -= 60;

                        if (!GetShownStatus(nameof(AppUninstallerPage)))
                        {
                            SetShownStatus(nameof(AppUninstallerPage), true);
                            shellViewModelModel.LeftMenuSelectedCompleteUninstallView();
                        }
                        else
                        {
                            animationsTime = 50;
                        }

                        break;
                    case AnchorOverlayDialogContentType.Extensions:

                        y -= 60;

                        if (!GetShownStatus(nameof(ExtensionsPage)))
                        {
                            SetShownStatus(nameof(ExtensionsPage), true);
                            shellViewModelModel.LeftMenuSelectedExtensionView();
                        }
                        else
                        {
                            animationsTime = 50;
                        }

                        break;
                    case AnchorOverlayDialogContentType.Autorun:

                        y -= 60;

                        if (!GetShownStatus(nameof(AutorunPage)))
                        {
                            SetShownStatus(nameof(AutorunPage), true);
                            shellViewModelModel.LeftMenuSelectedAutorunView();
                        }
                        else
                        {
                            animationsTime = 50;
                        }

                        break;
                    // Center only uses the computed position and skips the menu logic; any anchor
                    // value not listed here throws.
                    default:
                        throw new ArgumentOutOfRangeException();
                    case AnchorOverlayDialogContentType.Center:
                        break;
                }

                // Only pages shorter than the canvas are pulled up so that they end 20 above the
                // bottom. With a canvas height of 684.5, a height of 330 and y at 400, the sum 730
                // overflows, so y becomes 334.5.
                if (InputMainCanvasHeight > height)
                {
                    if (height + y > InputMainCanvasHeight)
                    {
                        y = InputMainCanvasHeight - height - 20;
                    }
                }

                // The box is never placed above 36, which is the top of the first menu button in
                // GetTopPosition.
                if (y < 36)
                {
                    y = 36;
                }
            }

            switch (overlayDialogContent.OverlayDialogAnimation)
            {
                case OverlayDialogAnimation.Welcome:

                    // Repeat welcome showings use the short time and pass false as the first-time
                    // flag, so the helper can skip its first-time animation.
                    if (GetShownStatus(nameof(WelcomePageViewModel)))
                    {
                        animationsTime = 50;
                    }

                    ContentBracketVisibility = Visibility.Collapsed;

                    welcomeStoryboardHelper.OpenWelcomeStoryboard(
                        this,
                        MainBorder,
                        ContentHeightProperty,
                        ContentWidthProperty,
                        InputMainCanvasWidth,
                        xContent + systemDropShadowChromeCorrectLeft,
                        y,
                        width,
                        height,
                        !GetShownStatus(nameof(WelcomePageViewModel)),
                        animationsTime);

                    // Marked as shown only after the storyboard is started, so the flag passed to
                    // the helper still reflects the state before this call.
                    SetShownStatus(nameof(WelcomePageViewModel), true);
                    OverlayHoleRect = default;

                    break;
                case OverlayDialogAnimation.ModuleDescription:

                    ContentBracketVisibility = Visibility.Visible;

                    // Highlight target over the anchored menu button, 280 wide and 63 high, at the
                    // unshifted anchor top. The storyboard animates the hole from overlayHoleRect
                    // toward this rectangle.
                    Rect overlayTargetRect = new()
                    {
                        X = 0,
                        Y = yContent,
                        Height = 63,
                        Width = 280
                    };

                    descriptionStoryboardHelper.ModuleDescriptionStoryboard(
                        this,
                        MainBorder,
                        ContentHeightProperty,
                        ContentWidthProperty,
                        OverlayHoleRectProperty,
                        ContentBracketProperty,
                        xContent + systemDropShadowChromeCorrectLeft,
                        y,
                        width,
                        height,
                        overlayTargetRect,
                        overlayHoleRect,
                        animationsTime);

                    break;
                case OverlayDialogAnimation.Subscription:

                    if (GetShownStatus(nameof(SubscriptionPage)))
                    {
                        animationsTime = 50;
                    }

                    ContentBracketVisibility = Visibility.Collapsed;

                    subscriptionStoryboardHelper.Subscription(
                        this,
                        MainBorder,
                        ContentHeightProperty,
                        ContentWidthProperty,
                        xContent + systemDropShadowChromeCorrectLeft,
                        y,
                        width,
                        height,
                        animationsTime);

                    // Removes any running animation from OverlayHoleRect; an animated value would
                    // otherwise override the local default set next.
                    this.BeginAnimation(OverlayHoleRectProperty, null);
                    OverlayHoleRect = default;

                    if (DataContext is ShellViewModelModel shellViewModel)
                    {
                        // The subscription page also switches the shell back to the My Computer
                        // view.
                        shellViewModel.LeftMenuSelectedMyComputerView();
                    }

                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Center places the page in the middle of the canvas using the measured sizes. A canvas of
        /// 1067 by 684.5 and a page of 400 by 330, for example, give (333.5, 177.25). Every menu
        /// anchor uses a fixed x of 289 and a top from GetTopPosition.
        /// </summary>
        private Point GetContentPosition(IOverlayDialogContent overlayDialogContent)
        {
            double x, y;

            switch (overlayDialogContent.AnchorType)
            {
                case AnchorOverlayDialogContentType.Center:

                    x = ((InputMainCanvasWidth) - (InputContentWidth)) / 2;

                    y = ((InputMainCanvasHeight) - (InputContentHeight)) / 2;

                    break;
                case AnchorOverlayDialogContentType.MyComputer:

                    y = GetTopPosition(overlayDialogContent);

                    x = 289;
                    break;
                case AnchorOverlayDialogContentType.MultipleUninstall:

                    y = GetTopPosition(overlayDialogContent);

                    x = 289;
                    break;
                case AnchorOverlayDialogContentType.Extensions:

                    y = GetTopPosition(overlayDialogContent);

                    x = 289;
                    break;
                case AnchorOverlayDialogContentType.Autorun:

                    y = GetTopPosition(overlayDialogContent);

                    x = 289;

                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return new Point(x, y);
        }

        /// <summary>
        /// Menu anchors return 36 plus 63 times a slot index, so MyComputer gets 36,
        /// MultipleUninstall 99, Extensions 225 and Autorun 288. Center returns the same vertical
        /// centre as GetContentPosition.
        /// </summary>
        private double GetTopPosition(IOverlayDialogContent overlayDialogContent)
        {
            double menuButtonHeight = 36;
            double menuButtonRectLeft = 63;
            double menuButtonRectTop = 0;

            switch (overlayDialogContent.AnchorType)
            {
                case AnchorOverlayDialogContentType.Center:

                    return ((InputMainCanvasHeight) - (InputContentHeight)) / 2;

                case AnchorOverlayDialogContentType.MyComputer:
                    return menuButtonHeight;
                case AnchorOverlayDialogContentType.MultipleUninstall:
                    menuButtonRectTop = 1;
                    break;
                case AnchorOverlayDialogContentType.Extensions:
                    menuButtonRectTop = 3;
                    break;
                case AnchorOverlayDialogContentType.Autorun:
                    menuButtonRectTop = 4;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return menuButtonHeight + (menuButtonRectLeft * menuButtonRectTop);
        }

        #endregion

        /// <summary>
        /// Records the new canvas size and allows drawing. If a page is set, it is redrawn with the
        /// stored page measurements. The overlay is then resized to cover the whole control.
        /// </summary>
        private void OnboardingControlSizeChanged(object sender, SizeChangedEventArgs e)
        {
            isSizeInit = true;

            InputMainCanvasHeight = e.NewSize.Height;
            InputMainCanvasWidth = e.NewSize.Width;

            IOverlayDialogContent? overlayDialogContent = OverlayDialogContent;

            if (overlayDialogContent != null)
            {
                DrawContent(overlayDialogContent, InputContentWidth, InputContentHeight);
            }

            OverlayRect =
                new Rect
                {
                    X = 0,
                    Y = 0,
                    Height = ActualHeight, Width = ActualWidth
                };
        }
    }
}
