using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace Alvario.Infrastructure.Collections
{
    /// <summary>
    /// An observable collection that can be reordered in place by a key; each moved item raises a
    /// Move change, so bound views follow.
    /// </summary>
    public class SortableObservableCollection<T> : ObservableCollection<T>
    {
        public void Sort<TKey>(Func<T, TKey> keySelector, bool descending = false)
        {
            var sorted = descending ? this.OrderByDescending(keySelector).ToList() : this.OrderBy(keySelector).ToList();
            for (int i = 0; i < sorted.Count; i++)
            {
                int oldIndex = IndexOf(sorted[i]);
                if (oldIndex != i)
                    Move(oldIndex, i);
            }
        }
    }
}
