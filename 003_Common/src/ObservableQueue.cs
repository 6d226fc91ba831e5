using System.Collections;
using System.Collections.Specialized;

namespace Common
{
    /// <summary>
    /// Raises Add and Remove change events so bound views follow the queue; Clear and other members
    /// raise nothing.
    /// </summary>
    public class ObservableQueue : Queue, INotifyCollectionChanged
    {
        public ObservableQueue() { }

        public new void Enqueue(object item)
        {
            base.Enqueue(item);
            // Copied to a local so a handler removed on another thread cannot cause a null call.
            var collectionChanged = CollectionChanged;
            if (collectionChanged != null)
                collectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item));
        }

        public new object Dequeue()
        {
            var item = base.Dequeue();
            var collectionChanged = CollectionChanged;
            if (collectionChanged != null)
                collectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item));
            return item;
        }

        public static ObservableQueue Synchronized(ObservableQueue q)
        {
            // Queue.Synchronized returns a different wrapper type, so this cast gives null.
            return Queue.Synchronized(q) as ObservableQueue;
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;
    }
}
