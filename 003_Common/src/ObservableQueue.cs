/*
 * A Queue that raises CollectionChanged after each Enqueue and Dequeue made through this type,
 * with Add or Remove and the single item. Synchronized returns a wrapper that forwards each
 * operation to the given queue while holding that queue's SyncRoot. The forwarded Enqueue and
 * Dequeue are this class's own methods, so both the wrapper and the inner queue raise the event.
 */
using System.Collections;
using System.Collections.Specialized;

namespace Common
{
    public class ObservableQueue : Queue, INotifyCollectionChanged
    {
        /// <summary>
        /// Set only in wrappers. When it is non-null, all items live in the inner queue and the
        /// wrapper's own base Queue stays empty.
        /// </summary>
        private readonly ObservableQueue _inner;

        public ObservableQueue() { }

        private ObservableQueue(ObservableQueue inner) { _inner = inner; }

        /// <summary>
        /// Declared with new, not override, so a call through a Queue-typed reference skips both
        /// the forwarding and the event. The event fires after the lock is released, on the calling
        /// thread.
        /// </summary>
        public new void Enqueue(object item)
        {
            if (_inner != null) { lock (_inner.SyncRoot) _inner.Enqueue(item); }
            else base.Enqueue(item);
            // Copying the handler to a local first means a subscriber leaving between the null
            // check and the call cannot cause a null invocation.
            var collectionChanged = CollectionChanged;
            if (collectionChanged != null)
                collectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item));
        }

        /// <summary>
        /// On an empty queue the underlying Dequeue throws InvalidOperationException before any
        /// event is raised.
        /// </summary>
        public new object Dequeue()
        {
            object item;
            if (_inner != null) { lock (_inner.SyncRoot) item = _inner.Dequeue(); }
            else item = base.Dequeue();
            var collectionChanged = CollectionChanged;
            if (collectionChanged != null)
                collectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item));
            return item;
        }

        public static ObservableQueue Synchronized(ObservableQueue q)
        {
            // Wraps q so every operation locks on its SyncRoot.
            return new SynchronizedObservableQueue(q);
        }

        private sealed class SynchronizedObservableQueue : ObservableQueue
        {
            public SynchronizedObservableQueue(ObservableQueue q) : base(q) { }
            public override int Count { get { lock (_inner.SyncRoot) return _inner.Count; } }
            public override bool IsSynchronized { get { return true; } }
            public override object SyncRoot { get { return _inner.SyncRoot; } }
            public override void Clear() { lock (_inner.SyncRoot) _inner.Clear(); }
            public override object Clone() { lock (_inner.SyncRoot) return _inner.Clone(); }
            public override bool Contains(object obj) { lock (_inner.SyncRoot) return _inner.Contains(obj); }
            public override void CopyTo(System.Array array, int index) { lock (_inner.SyncRoot) _inner.CopyTo(array, index); }
            /// <summary>
            /// The lock is held only while the enumerator is created, not while it is iterated.
            /// </summary>
            public override IEnumerator GetEnumerator() { lock (_inner.SyncRoot) return _inner.GetEnumerator(); }
            public override object Peek() { lock (_inner.SyncRoot) return _inner.Peek(); }
            public override object[] ToArray() { lock (_inner.SyncRoot) return _inner.ToArray(); }
            public override void TrimToSize() { lock (_inner.SyncRoot) _inner.TrimToSize(); }
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;
    }
}
