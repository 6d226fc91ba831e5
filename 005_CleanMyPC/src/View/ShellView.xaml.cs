/*
 * Shows modal dialogs in the main window above a dimmed overlay. ShowDialogAsync works on a pool
 * thread and sends each UI step to the dispatcher: it fades the overlay in, then puts the dialog
 * in the active container one z-index level above the overlay. When the dialog raises OnClosing,
 * the help button pulses, the dialog is removed, and the overlay fades out and is hidden. The
 * isActiveDialogContainerShow flag is set when a dialog opens and cleared when the overlay hides,
 * and the keyboard-focus handler uses it to hold focus inside the dialog. The overlay methods must
 * run on the window's UI thread.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Threading;

using CleanMyPC.Common;
using CleanMyPC.Controls.WindowControls;
using CleanMyPC.Interfaces;

using Alvario.Common.DispatherUtilities;
using Alvario.Common.Helper;

using Unity;

namespace CleanMyPC.View
{
	/// <summary>
	/// Interaction logic for ShellView.xaml
	/// </summary>
	public partial class ShellView : Window, IBaseWindow
	{
		private const double OverlayHiddenOpacity = 0.0;
		private const double OverlayVisibleOpacity = 0.8;
		private const int OverlayAnimationDuration = 500;

		#region OVERLAY FILEDS

		private Grid overlayBox;
		private Grid activeDialogContainer;
		private bool isActiveDialogContainerShow;

		#endregion

		public ShellView()
		{
		}

		/// <summary>
		/// InitializeControls reads named XAML elements, so it has to run after
		/// InitializeComponent.
		/// </summary>
		public ShellView(IUnityContainer container)
			: this()
		{
			this.InitializeComponent();
			this.DataContext = container.Resolve<IShellViewModel>();
			MainWindowHelper.Current.MainShellView = this;
			this.GotKeyboardFocus += ShellViewGotKeyboardFocus;
			this.InitializeControls();
		}

		#region Public methods

		/// <summary>
		/// The returned task completes once the dialog has been opened, not when it closes.
		/// </summary>
		public Task ShowDialogAsync(OverlayDialog dialog)
		{
			return Task.Factory.StartNew(() =>
				{
					// Waiting here blocks only the pool thread, until the fade-in animation
					// finishes; the dispatcher keeps running.
					this.DispatcherInvokeUnwrap(this.ShowOverlayAsync).Wait();
					System.EventHandler overlayDialogClosingHandler = null;

					// The handler is declared before it is assigned so that it can unsubscribe
					// itself, which makes each closing run only once.
					overlayDialogClosingHandler = (sender, e) => Task.Factory.StartNew(
						() =>
							{
								int iUI = (int)DispatcherPriority.Send;
								Action closeAnimation = () => this.CloseOnbordingStoryboard(250);
								// The help-button pulse is queued at Send priority and is not
								// awaited.
								DispatcherHelper.BeginInvoke((DispatcherPriority)iUI, closeAnimation, true);

								// The dialog is removed before the overlay starts fading out.
								this.Dispatcher.Invoke(() => this.HideDialog(dialog));

								this.DispatcherInvokeUnwrap(this.HideOverlayAsync).Wait();
								dialog.OnClosing -= overlayDialogClosingHandler;
							});
					// The handler is subscribed before the dialog opens, so a close can't be
					// missed.
					dialog.OnClosing += overlayDialogClosingHandler;

					this.Dispatcher.Invoke(() => this.SetupAndOpenDialog(dialog));
				});
		}

		#endregion Public methods

		#region Modal

		/// <summary>
		/// The overlay is made visible before it animates, so the fade-in is seen; the task
		/// completes when the animation raises Completed.
		/// </summary>
		public Task ShowOverlayAsync()
		{
			ValidateOverlay();
			var overlayTaskCompletionSource = new TaskCompletionSource<object>();

			overlayBox.SetCurrentValue(VisibilityProperty, Visibility.Visible);
			var opacityAnimation = GetOverlayAnimation(true);

			EventHandler completionHandler = null;
			completionHandler = (sender, args) =>
			{
				opacityAnimation.Completed -= completionHandler;

				overlayTaskCompletionSource.TrySetResult(null);
			};

			opacityAnimation.Completed += completionHandler;

			this.overlayBox.BeginAnimation(OpacityProperty, opacityAnimation);

			return overlayTaskCompletionSource.Task;
		}

		public Task HideOverlayAsync()
		{
			ValidateOverlay();
			// The flag is cleared at once, so the focus handler stops redirecting focus while the
			// fade-out runs.
			isActiveDialogContainerShow = false;
			var overlayTaskCompletionSource = new TaskCompletionSource<object>();
			var opacityAnimation = GetOverlayAnimation(false);

			EventHandler completionHandler = null;
			completionHandler = (sender, args) =>
			{
				opacityAnimation.Completed -= completionHandler;
				// The overlay is hidden only after it has faded fully out.
				overlayBox.SetCurrentValue(VisibilityProperty, Visibility.Hidden);

				overlayTaskCompletionSource.TrySetResult(null);
			};

			opacityAnimation.Completed += completionHandler;

			this.overlayBox.BeginAnimation(OpacityProperty, opacityAnimation);

			return overlayTaskCompletionSource.Task;
		}

		public bool IsOverlayVisible()
		{
			this.ValidateOverlay();
			return this.overlayBox.Visibility == Visibility.Visible;
		}

		/// <summary>
		/// Any exception while reading the named elements is ignored and leaves the field null, and
		/// ValidateOverlay then throws.
		/// </summary>
		private void InitializeControls()
		{
			try
			{
				this.overlayBox = this.OverlayBox;
			}
			catch { }

			try
			{
				this.activeDialogContainer = this.ActiveDialogContainer;
			}
			catch { }
		}

		private void ValidateOverlay()
		{
			// VerifyAccess throws when the caller is not on this window's dispatcher thread.
			this.Dispatcher.VerifyAccess();

			if (this.overlayBox == null)
			{
				throw new InvalidOperationException(LanguageConstants.ShellViewValidateOverlayMessage);
			}
		}

		private DoubleAnimation GetOverlayAnimation(bool isShow)
		{
			// With no From value, the animation starts at the current opacity; for example, true
			// animates to 0.8 over 500 ms.
			var toValue = isShow ? OverlayVisibleOpacity : OverlayHiddenOpacity;
			return new DoubleAnimation(toValue, TimeSpan.FromMilliseconds(OverlayAnimationDuration));
		}

		#endregion

		#region Dialog

		private void SetupAndOpenDialog(UIElement dialog)
		{
			// For example, if the overlay's z-index is 5, the dialog gets 6.
			dialog.SetValue(Panel.ZIndexProperty, (int)this.OverlayBox.GetValue(Panel.ZIndexProperty) + 1);
			// The dialog is added only if the container is empty; SingleOrDefault throws if it
			// holds more than one child.
			var currentDialog = this.ActiveDialogContainer.Children.Cast<UIElement>().SingleOrDefault();
			if (currentDialog == null)
			{
				var indexElementAdded = this.ActiveDialogContainer.Children.Add(dialog);
			}

			this.isActiveDialogContainerShow = true;
			var isFocused = this.ActiveDialogContainer.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
			Keyboard.ClearFocus();
		}

		private void HideDialog(UIElement dialog)
		{
			// The check makes a second removal of the same dialog do nothing.
			if (this.ActiveDialogContainer.Children.Contains(dialog))
			{
				this.ActiveDialogContainer.Children.Remove(dialog);
			}
		}

		private Task DispatcherInvokeUnwrap(Func<Task> execute)
		{
			// The Task is created on the UI thread and returned, so the caller can wait on it from
			// another thread.
			return this.Dispatcher.Invoke<Task>(execute);
		}

		#endregion

		/// <summary>
		/// The help button dims to 0.4 over timeAnimation ms and then returns to 1 over the same
		/// span; with 250, it dims from 0 to 250 ms and recovers from 250 to 500 ms.
		/// </summary>
		private void CloseOnbordingStoryboard(int timeAnimation = 250)
		{
			var outAnimTime = timeAnimation;
			var outAnimation = new DoubleAnimation()
			{
				To = 0.4,
				Duration = new Duration(TimeSpan.FromMilliseconds(outAnimTime))
			};
			Storyboard.SetTarget(outAnimation, this.HelpBtn);
			Storyboard.SetTargetProperty(outAnimation, new PropertyPath(OpacityProperty));

			var appearAnimTime = timeAnimation;
			var appearAnimation = new DoubleAnimation()
			{
				BeginTime = TimeSpan.FromMilliseconds(appearAnimTime),
				To = 1,
				Duration = new Duration(TimeSpan.FromMilliseconds(appearAnimTime))
			};
			Storyboard.SetTarget(appearAnimation, this.HelpBtn);
			Storyboard.SetTargetProperty(appearAnimation, new PropertyPath(OpacityProperty));

			var storyboard = new Storyboard();
			storyboard.Children.Add(outAnimation);
			storyboard.Children.Add(appearAnimation);
			storyboard.Begin(this);
		}

		/// <summary>
		/// While a dialog is shown, focus that moves into the Onboarding group is accepted. Focus
		/// that leaves an element outside that group is cleared. Any other real change is sent to
		/// the first element of the dialog container. Exceptions are ignored.
		/// </summary>
		private void ShellViewGotKeyboardFocus(object sender, KeyboardFocusChangedEventArgs e)
		{
			try
			{
				if (this.isActiveDialogContainerShow)
				{
					if (e.NewFocus is UIElement container)
					{
						var isDialogActiveAsCurrentFocus = container.GetValue(EnhancedFocusGroup.GroupNameProperty).Equals(FocusGroupConstants.Onboarding);
						if (isDialogActiveAsCurrentFocus)
						{
							e.Handled = true;
							return;
						}
					}

					if (e.OldFocus is UIElement oldfocus)
					{
						var lastFocusNotDialog = !oldfocus.GetValue(EnhancedFocusGroup.GroupNameProperty).Equals(FocusGroupConstants.Onboarding);
						if (lastFocusNotDialog)
						{

							e.Handled = true;
							Keyboard.ClearFocus();
							return;
						}
					}

					if (!ReferenceEquals(e.OldFocus, e.NewFocus))
					{
						var isFocused = this.ActiveDialogContainer.MoveFocus(new TraversalRequest(FocusNavigationDirection.First));
					}
				}
			}

			catch
			{
			}
		}
	}
}
