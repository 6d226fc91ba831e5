/*
 * Holds progress-bar state for bound views. Set and Done change IsInProgress at once on the
 * calling thread, and then queue ProgressValue to be reset to 0 or set to 100 on the dispatcher at
 * DataBind priority. UpdateProgressValue queues intermediate values the same way, so the flag
 * always changes before the value it goes with. Neither async method contains an await, so each
 * finishes before it returns.
 */
using System.Threading.Tasks;
using System.Windows.Threading;
using Alvario.Common.DispatherUtilities;
using Alvario.Infrastructure;
using Alvario.Infrastructure.Interfaces;

namespace CleanMyPC.ViewModel.Shell
{
	public class ProgressContent : ViewModelBase, IProgressContent
	{
		public bool IsIndeterminate
		{
			get
			{
				return this.isIndeterminate;
			}
			set
			{
				this.isIndeterminate = value;
				base.RaisePropertyChanged("IsIndeterminate");
			}
		}

		public bool IsInProgress
		{
			get
			{
				return this.isInProgress;
			}
			set
			{
				// Unlike the other setters, this one notifies only on an actual change, so two Set
				// calls in a row raise IsInProgress once.
				bool flag = this.isInProgress != value;
				if (flag)
				{
					this.isInProgress = value;
					base.RaisePropertyChanged("IsInProgress");
				}
			}
		}

		public double ProgressValue
		{
			get
			{
				return this.progressValue;
			}
			set
			{
				this.progressValue = value;
				base.RaisePropertyChanged("ProgressValue");
			}
		}

		public async Task Done()
		{
			this.IsInProgress = false;
			DispatcherHelper.BeginInvoke(DispatcherPriority.DataBind, delegate()
			{
				this.ProgressValue = 100.0;
			}, true);
		}

		public async Task Set()
		{
			this.IsInProgress = true;
			DispatcherHelper.BeginInvoke(DispatcherPriority.DataBind, delegate()
			{
				this.ProgressValue = 0.0;
			}, true);
		}

		/// <summary>
		/// The argument is captured by the delegate. Updates queued at the same priority run in
		/// order, so calling UpdateProgressValue(40) and then Done() ends at 100.
		/// </summary>
		public void UpdateProgressValue(double value)
		{
			DispatcherHelper.BeginInvoke(DispatcherPriority.DataBind, delegate()
			{
				this.ProgressValue = value;
			}, true);
		}

		private bool isIndeterminate;

		private bool isInProgress;

		private double progressValue;
	}
}
