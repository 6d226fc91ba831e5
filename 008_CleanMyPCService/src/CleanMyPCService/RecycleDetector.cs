/*
 * Schedules a one-shot delay, after which the recycle bin state in CleanMyPCWacther is
 * re-evaluated. SetInterval maps a RecycleBinState value to a delay and replaces any pending
 * timer. When the timer fires, CallbackMethod marks it elapsed, raises a trash size change if
 * cleaning is needed, and disposes the timer.
 */
namespace CleanMyPCService
{
#pragma warning disable 1591
	public class RecycleDetector
	{
		#region Fields (2)
		/// <summary>
		/// Static flag set to true when the trash size change is raised from this timer.
		/// </summary>
		public static bool fromTimer = false;

		private System.Threading.Timer _tTimer;
		#endregion Fields

		public RecycleDetector()
		{
		
		}

		#region Methods (4)

		/// <summary>
		/// Runs on a thread-pool thread once the single due time passes.
		/// </summary>
		private void CallbackMethod(object o)
		{
			CleanMyPCService.Log("Timer elapsed");
			CleanMyPCWacther.RecycleBinTimerElapsed = true;
			if(CleanMyPCWacther.NeedCleanRecycle)
			{
				fromTimer = true;
				CleanMyPCWacther.RecycleBinChanged = true;
				CleanMyPCWacther.RaiseTrashSizeChanged(CleanMyPCWacther.TrashSize,
													   true);
			}
			StopTimer();
		}

		public void StartTimer()
		{
			CleanMyPCWacther.RecycleBinTimerElapsed = false;
			// One-shot: with the period set to Infinite, it fires once after 300000 ms (5
			// minutes).
			_tTimer = new System.Threading.Timer(new System.Threading.TimerCallback(
												 CallbackMethod), null, 300000,
												 System.Threading.Timeout.Infinite);//5 minutes
		}

		public void SetInterval(int t)
		{
			CleanMyPCService.Log("SetInterval called with time: " + t);
			if(_tTimer != null)
			{
				_tTimer.Dispose();
			}
			CleanMyPCService.Log("Setting state to : " + t);
			// RunOnNextLogon arms no timer. A value matching no case also leaves no timer, because
			// the old one was already disposed.
			switch(t)
			{

				case (int)CleanMyPCWacther.RecycleBinState.RunOnNextLogon:
					{
						CleanMyPCWacther.RecycleBinTimerElapsed = false;
						break;
					}
				case (int)CleanMyPCWacther.RecycleBinState.CheckToday:
					{
						CleanMyPCWacther.RecycleBinTimerElapsed = false;
						CleanMyPCService.Log("Setting timer");
						// 600000 ms is 10 minutes, again fired once.
						_tTimer = new System.Threading.Timer(new
													 System.Threading.TimerCallback(
													 CallbackMethod), null, 600000,
													 System.Threading.Timeout.Infinite);//10 minutes
						CleanMyPCService.Log("Set timer");
						break;
					}
				case (int)CleanMyPCWacther.RecycleBinState.CheckOnceInEveryHour:
					{
						CleanMyPCWacther.RecycleBinTimerElapsed = false;
						// 3600000 ms is 1 hour.
						_tTimer = new System.Threading.Timer(new
													 System.Threading.TimerCallback(
													 CallbackMethod), null, 3600000,
													 System.Threading.Timeout.Infinite);
						break;
					}
				case (int)CleanMyPCWacther.RecycleBinState.CheckOnceInFourHours:
					{
						CleanMyPCWacther.RecycleBinTimerElapsed = false;
						// 14400000 ms is 4 hours.
						_tTimer = new System.Threading.Timer(new
													 System.Threading.TimerCallback(
													 CallbackMethod), null, 14400000,
													 System.Threading.Timeout.Infinite);
						break;
					}
				case (int)CleanMyPCWacther.RecycleBinState.RestartWatcher:
					{
						// Hands off to Skip and arms no timer.
						CleanMyPCWacther.Skip();
						break;
					}
			}
		}

		public void StopTimer()
		{
			if(_tTimer != null)
			{
				_tTimer.Dispose();
			}
		}
		#endregion Methods
	}
#pragma warning restore 1591
}
