using System.Collections.Generic;

namespace Alvario.Infrastructure.Collections
{
    /// <summary>
    /// A thread-safe stack that keeps only the newest items: once a push takes it past the maximum
    /// size, the oldest items are dropped until the minimum size is left.
    /// </summary>
    public class LimitedSizeConcurrentStack<T>
    {
        private readonly int minSize;
        private readonly int maxSize;
        private readonly LinkedList<T> items = new LinkedList<T>();
        private readonly object sync = new object();

        public LimitedSizeConcurrentStack(int minSize, int maxSize)
        {
            this.minSize = minSize;
            this.maxSize = maxSize;
        }

        public int Count
        {
            get
            {
                lock (sync)
                    return items.Count;
            }
        }

        public void Push(T item)
        {
            lock (sync)
            {
                items.AddFirst(item);
                if (items.Count > maxSize)
                {
                    while (items.Count > minSize)
                        items.RemoveLast();
                }
            }
        }

        /// <summary>
        /// Takes the newest item off; the stack must not be empty.
        /// </summary>
        public T Pop()
        {
            lock (sync)
            {
                T item = items.First.Value;
                items.RemoveFirst();
                return item;
            }
        }
    }
}
