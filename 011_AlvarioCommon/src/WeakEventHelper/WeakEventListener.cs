namespace Alvario.Common.WeakEventHelper
{
    using System;

    /// <summary>
    /// Handles an event for an instance without keeping the instance alive: the event source holds
    /// only this listener, which holds the instance weakly. Once the instance is collected, the
    /// next event detaches the listener through OnDetachAction.
    /// </summary>
    public class WeakEventListener<TInstance, TSource, TEventArgs>
        where TInstance : class
    {
        private readonly WeakReference<TInstance> instance;

        public WeakEventListener(TInstance instance)
        {
            if (instance == null)
            {
                throw new ArgumentNullException(nameof(instance));
            }

            this.instance = new WeakReference<TInstance>(instance);
        }

        public Action<TInstance, TSource, TEventArgs> OnEventAction { get; set; }

        public Action<TInstance, WeakEventListener<TInstance, TSource, TEventArgs>> OnDetachAction { get; set; }

        /// <summary>
        /// The handler to subscribe to the event.
        /// </summary>
        public void OnEvent(TSource source, TEventArgs eventArgs)
        {
            if (instance.TryGetTarget(out TInstance target))
            {
                OnEventAction?.Invoke(target, source, eventArgs);
            }
            else
            {
                Detach();
            }
        }

        public void Detach()
        {
            Action<TInstance, WeakEventListener<TInstance, TSource, TEventArgs>> detach = OnDetachAction;
            OnDetachAction = null;
            instance.TryGetTarget(out TInstance target);
            detach?.Invoke(target, this);
        }
    }
}
