using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Common
{
    /// <summary>
    /// An observable collection that also takes items in ranges, with every way in overridable,
    /// so a subclass can handle each item that enters the list.
    /// </summary>
    public class ObservableList<T> : ObservableCollection<T>
    {
        public new virtual void Add(T item)
        {
            base.Add(item);
        }

        /// <summary>
        /// Adds the items of another collection; generic so that a collection that also converts
        /// to a single T is taken as a collection.
        /// </summary>
        public void Add<TCollection>(TCollection collection) where TCollection : IEnumerable<T>
        {
            AddRange(collection);
        }

        public virtual void AddRange(IEnumerable<T> collection)
        {
            foreach (var item in collection.ToList())
                Add(item);
        }

        public new virtual void Insert(int index, T item)
        {
            base.Insert(index, item);
        }

        public virtual void InsertRange(int index, IEnumerable<T> collection)
        {
            foreach (var item in collection.ToList())
                Insert(index++, item);
        }
    }
}
