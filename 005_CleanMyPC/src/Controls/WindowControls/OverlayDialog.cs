/*
 * Hosts overlay content that callers can close through an event and can await until it is loaded.
 * Close does nothing itself beyond raising OnClosing to its subscribers.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace CleanMyPC.Controls.WindowControls
{
	public class OverlayDialog : ContentControl
	{
		private EventHandler onClosing;

		public event EventHandler OnClosing
		{
			add
			{
				// The add is lock-free: it combines the handler with a snapshot and publishes the
				// result only if the field still holds that snapshot. Otherwise it retries, so
				// concurrent adds and removes lose no handler.
				EventHandler currentHandlers = onClosing;
				EventHandler seenHandlers;
				do
				{
					seenHandlers = currentHandlers;
					EventHandler newHandlers = (EventHandler)Delegate.Combine(seenHandlers, value);
					currentHandlers = Interlocked.CompareExchange(ref onClosing, newHandlers, seenHandlers);
				}
				while ((object)currentHandlers != seenHandlers);
			}
			remove
			{
				EventHandler currentHandlers = onClosing;
				EventHandler seenHandlers;
				do
				{
					seenHandlers = currentHandlers;
					EventHandler newHandlers = (EventHandler)Delegate.Remove(seenHandlers, value);
					currentHandlers = Interlocked.CompareExchange(ref onClosing, newHandlers, seenHandlers);
				}
				while ((object)currentHandlers != seenHandlers);
			}
		}

		public virtual void Close()
		{
			onClosing?.Invoke(this, EventArgs.Empty);
		}

		public Task WaitForLoadAsync()
		{
			// Throws unless called on the control's dispatcher thread, where IsLoaded and the
			// Loaded event may be touched.
			base.Dispatcher.VerifyAccess();
			TaskCompletionSource<object> tcs = new TaskCompletionSource<object>();
			if (base.IsLoaded)
			{
				tcs.TrySetResult(null);
			}
			RoutedEventHandler loadedHandler = null;
			loadedHandler = delegate
			{
				Loaded -= loadedHandler;
				tcs.TrySetResult(null);
			};
			base.Loaded += loadedHandler;
			// TrySetResult is used rather than SetResult because the task may already be complete
			// from the first check; a second call just returns false.
			if (base.IsLoaded)
			{
				tcs.TrySetResult(null);
			}
			return tcs.Task;
		}

		public Task WaitUntilEndAsync()
		{
			base.Dispatcher.VerifyAccess();
			TaskCompletionSource<object> taskCompletionSource = new TaskCompletionSource<object>();
			Thread.Sleep(10000);
			taskCompletionSource.SetResult(null);
			return taskCompletionSource.Task;
		}
	}
}
