using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Threading;

namespace Alvario.Modules.Autorun.StartupManager
{
    /// <summary>
    /// The grouped startup entries. Changes made on a worker thread are sent to the thread that
    /// made the list, where a view may be bound to it.
    /// </summary>
    public sealed class StartupElementCollection : ObservableCollection<StartupGroupedElement>
    {
        private readonly SynchronizationContext context = SynchronizationContext.Current;

        public void RemoveElement(StartupGroupedElement element)
        {
            Run(() => Remove(element));
        }

        /// <summary>
        /// Replaces the whole list, announcing it once.
        /// </summary>
        internal void Reset(IEnumerable<StartupGroupedElement> elements)
        {
            Run(() =>
            {
                Items.Clear();
                foreach (StartupGroupedElement element in elements)
                {
                    Items.Add(element);
                }

                OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
                OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
                OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            });
        }

        private void Run(Action action)
        {
            if (context == null || SynchronizationContext.Current == context)
            {
                action();
            }
            else
            {
                context.Send(state => action(), null);
            }
        }
    }
}
