using System;
using System.Threading.Tasks;
using System.Windows;
using CleanMyPC.Common;
using CleanMyPC.View.Activation;
using CleanMyPC.ViewModel;
using Alvario.Common.DevMate;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Activation.Enums;
using Alvario.Infrastructure.Activation.Services;
using Alvario.Infrastructure.Interfaces;
using Unity;
using TrialConstants = Alvario.Common.ApplicationConstants.TrialConstants;

namespace CleanMyPC.Activation.Services
{
	/// <summary>
	/// The My Computer cleaning's trial gate: what the trial has cleaned is counted in kilobytes in
	/// the activation framework's storage against the trial allowance, and when it is used up the
	/// activation window is shown.
	/// </summary>
	public class MyComputerActivationInspector : ActivationInspector, IMyComputerActivationInspector
	{
		private readonly IUnityContainer container;

		public MyComputerActivationInspector(IUnityContainer container)
		{
			this.container = container;
		}

		public Action<ActivationInspectorCallBack> InspectorCallBack { get; set; }

		protected override long LimitedValue => UnlockWindowsHelper.Current.SizeCleanMyComputer;

		public override void Initialize(long sizeCanBeCleaned, long countCanBeCleaned)
		{
			IsActivated = ActivationApp.IsActivated;
			base.Initialize(sizeCanBeCleaned, countCanBeCleaned);
		}

		public override bool UpdateStorageValue(long sizeWillBeCleaned, long countWillBeCleaned)
		{
			IsActivated = ActivationApp.IsActivated;
			return IsActivated || UpdateState((int)Math.Min(sizeWillBeCleaned / 1024, int.MaxValue));
		}

		public override Task<ActivationState> ActivationWindowsTaskBefore()
		{
			return ShowActivationWindow(UniversalActivationTime.Before, SizeCanBeCleaned);
		}

		public override Task<ActivationState> ActivationWindowsTaskAfter()
		{
			return ShowActivationWindow(UniversalActivationTime.After, SizeWasCleaned);
		}

		protected override StorageResult LoadStorageValue()
		{
			Tuple<string, int> result = TrialStorage.Add(TrialConstants.KeyCleanMyComputer, 0);
			return new StorageResult
			{
				IsSuccessful = result != null && result.Item2 != -1,
				CurrentValue = result?.Item2 ?? 0
			};
		}

		protected override void SaveStorageValue(int value)
		{
			TrialStorage.Add(TrialConstants.KeyCleanMyComputer, value);
		}

		/// <summary>
		/// Shows the window on the UI thread and answers whether the program is activated once it
		/// closes.
		/// </summary>
		private Task<ActivationState> ShowActivationWindow(UniversalActivationTime activationTime, double size)
		{
			return Task.Run(() =>
			{
				InspectorCallBack?.Invoke(ActivationInspectorCallBack.BeforeShowActivationWindow);
				Application.Current?.Dispatcher.Invoke(() =>
				{
					var view = new UniversalActivationView(this.container);
					if (view.DataContext is UniversalActivationViewModel viewModel)
					{
						viewModel.SetNewWindows(ScreensAnalytics.MyComputer, "Trial", UniversalActivationStep.Trial, UniversalActivationType.MyComputer, activationTime, size);
						view.Owner = MainWindowHelper.Current.MainShellView;
						view.ShowDialog();
					}
				});
				InspectorCallBack?.Invoke(ActivationInspectorCallBack.AfterShowActivationWindow);

				IsActivated = ActivationApp.IsActivated;
				return IsActivated ? ActivationState.Active : ActivationState.InActive;
			});
		}
	}
}
