using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Threading;

namespace CleanMyPCService.WCFServices.Logging
{
	/// <summary>
	/// Settings bag for a message-sending loop; it holds no logic, so every rule lies with whoever
	/// reads these fields.
	/// </summary>
	public class SendMessageLoopParameters
	{
		/// <summary>
		/// Static, so one lock is shared by every instance rather than one per loop.
		/// </summary>
		public static object LockObject = new object();

		private Dispatcher currentDispatcher;
		private DispatcherPriority sendingLoopPriority = DispatcherPriority.Background;
		/// <summary>
		/// Default wait between loop passes is ten minutes.
		/// </summary>
		private TimeSpan loopDelay = TimeSpan.FromMinutes(10);
		private List<SendMessageParameters> messages = new List<SendMessageParameters>();
		/// <summary>
		/// Starts signaled, so the first WaitOne passes at once and resets the event for the next
		/// waiter.
		/// </summary>
		private AutoResetEvent _messageLocker = new AutoResetEvent(true);

		public Dispatcher CurrentDispatcher
		{
			get
			{
				return currentDispatcher;
			}

			set
			{
				currentDispatcher = value;
			}
		}

		public DispatcherPriority SendingLoopPriority
		{
			get
			{
				return sendingLoopPriority;
			}

			set
			{
				sendingLoopPriority = value;
			}
		}

		public List<SendMessageParameters> Messages
		{
			get
			{
				return messages;
			}

			set
			{
				messages = value;
			}
		}

		public TimeSpan LoopDelay
		{
			get
			{
				return loopDelay;
			}

			set
			{
				loopDelay = value;
			}
		}

		public AutoResetEvent MessageLocker
		{
			get
			{
				return _messageLocker;
			}

			set
			{
				_messageLocker = value;
			}
		}
	}
}
