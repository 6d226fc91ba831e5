namespace Alvario.Common.Collections
{
    using System.Collections.ObjectModel;
    using System.Windows.Threading;
    using Alvario.Common.DispatherUtilities;

    /// <summary>
    /// An observable collection that any thread may change: each change runs on the application's
    /// dispatcher, where the views bound to it listen.
    /// </summary>
    public class SafeObservableCollection<T> : ObservableCollection<T>
    {
        protected override void InsertItem(int index, T item)
        {
            DispatcherHelper.Invoke(DispatcherPriority.Send, () => base.InsertItem(index, item));
        }

        protected override void RemoveItem(int index)
        {
            DispatcherHelper.Invoke(DispatcherPriority.Send, () => base.RemoveItem(index));
        }

        protected override void SetItem(int index, T item)
        {
            DispatcherHelper.Invoke(DispatcherPriority.Send, () => base.SetItem(index, item));
        }

        protected override void MoveItem(int oldIndex, int newIndex)
        {
            DispatcherHelper.Invoke(DispatcherPriority.Send, () => base.MoveItem(oldIndex, newIndex));
        }

        protected override void ClearItems()
        {
            DispatcherHelper.Invoke(DispatcherPriority.Send, () => base.ClearItems());
        }
    }
}
