/*
 * Tracks a usage counter against a limit and caches the tasks that show the activation windows.
 * Subclasses supply the limit, the storage (LoadStorageValue, SaveStorageValue) and the window
 * tasks. Initialize must run first. It clears both cached tasks, loads the stored counter and sets
 * LimitIsOver through UpdateState. Both locks are static, so every instance of every subclass
 * shares them.
 */
using Alvario.Common.DevMate;
using Alvario.Infrastructure.Activation.Enums;
using Alvario.Infrastructure.Activation.Services;
using System;
using System.Threading.Tasks;


namespace CleanMyPC.Activation.Services
{
	public abstract class ActivationInspector : IActivationInspector, IDisposable
	{
		/// <summary>
		/// GuardStore serialises counter checks and saves. GuardTask serialises task creation and
		/// Initialize.
		/// </summary>
		private static readonly object GuardStore = new object();
		private static readonly object GuardTask = new object();
		/// <summary>
		/// The fields are volatile so the unlocked first check in ShowActivationWindowsAfter and
		/// ShowActivationWindowsBefore sees a task that was assigned under the lock.
		/// </summary>
		private volatile Task<ActivationState> showActivationWindowsTaskAfterDoSomething;
		private volatile Task<ActivationState> showActivationWindowsTaskBeforeDoSomething;

		public long CountCanBeCleaned { get; set; }
		public long CountWasCleaned { get; set; }
		public bool IsActivated { get; protected set; }
		public bool LimitIsOver { get; protected set; }
		public long SizeCanBeCleaned { get; set; }
		public long SizeWasCleaned { get; set; }

		protected abstract long LimitedValue { get; }
		protected long CurrentValue { get; set; }

		protected ActivationInspector()
		{
		}

		~ActivationInspector()
		{
			Dispose(false);
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public abstract Task<ActivationState> ActivationWindowsTaskAfter();
		public abstract Task<ActivationState> ActivationWindowsTaskBefore();

		public virtual void Initialize(long sizeCanBeCleaned, long countCanBeCleaned)
		{
			lock (GuardTask)
			{
				// Clearing the tasks lets the windows be shown again after a new Initialize.
				showActivationWindowsTaskAfterDoSomething = null;
				showActivationWindowsTaskBeforeDoSomething = null;

				SizeCanBeCleaned = sizeCanBeCleaned;
				CountCanBeCleaned = countCanBeCleaned;

				var result = LoadStorageValue();
				// If loading fails, the counter is set equal to the limit, so UpdateState treats
				// the limit as reached.
				CurrentValue = result.IsSuccessful == false ? LimitedValue : result.CurrentValue;

				// The return value is unused; the call is made for its LimitIsOver side effect.
				var res = UpdateState();
			}
		}

		public Task<ActivationState> ShowActivationWindowsAfter()
		{
			// Second if is needed for preventing start task, if one of earlier launch has finished
			if (showActivationWindowsTaskAfterDoSomething != null)
				return showActivationWindowsTaskAfterDoSomething;

			lock (GuardTask)
			{
				// This second check under the lock stops two callers from each starting a task.
				if (showActivationWindowsTaskAfterDoSomething != null)
					return showActivationWindowsTaskAfterDoSomething;

				showActivationWindowsTaskAfterDoSomething = ActivationWindowsTaskAfter();
			}

			return showActivationWindowsTaskAfterDoSomething;
		}

		public Task<ActivationState> ShowActivationWindowsBefore()
		{
			// Second if is needed for preventing start task, if one of earlier launch has finished
			if (showActivationWindowsTaskBeforeDoSomething != null)
				return showActivationWindowsTaskBeforeDoSomething;

			lock (GuardTask)
			{
				if (showActivationWindowsTaskBeforeDoSomething != null)
					return showActivationWindowsTaskBeforeDoSomething;

				showActivationWindowsTaskBeforeDoSomething = ActivationWindowsTaskBefore();
			}

			return showActivationWindowsTaskBeforeDoSomething;
		}

		public abstract bool UpdateStorageValue(long sizeWillBeCleaned, long countWillBeCleaned);

		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				showActivationWindowsTaskAfterDoSomething?.Dispose();
				showActivationWindowsTaskBeforeDoSomething?.Dispose();
			}
		}

		/// <summary>
		/// Adds value only while the counter is below the limit, so the last accepted step may
		/// overshoot it. Example: with a limit of 100, a counter of 99 and a value of 5, the
		/// counter becomes 104 and the method returns true; the next call sets LimitIsOver and
		/// returns false.
		/// </summary>
		protected bool UpdateState(int value = 0)
		{
			lock (GuardStore)
			{
				if (CurrentValue < LimitedValue)
				{
					LimitIsOver = false;
					// With value 0 the method only re-evaluates LimitIsOver.
					if (value > 0)
					{
						CurrentValue += value;
						SaveStorageValue(value);
					}
					return true;
				}
				else
				{
					LimitIsOver = true;
					return false;
				}
			}
		}

		protected abstract StorageResult LoadStorageValue();
		protected abstract void SaveStorageValue(int value);
	}
}
