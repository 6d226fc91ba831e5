/*
 * Base for observable objects: derived setters call SetProperty, which stores a changed value and
 * then raises PropertyChanged through RaisePropertyChanged and the overridable OnPropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Alvario.Infrastructure.Foundation
{

    /// <summary>
    /// 通用模型基类，提供属性通知能力，便于在序列化场景中复用。
    /// </summary>
    [Serializable]
    public abstract class Model : INotifyPropertyChanged
    {
        /// <summary>
        /// Excluded from serialization, so a deserialized instance starts with no subscribers.
        /// </summary>
        [NonSerialized]
        private PropertyChangedEventHandler m_PropertyChanged;

        protected Model()
        { }

        public event PropertyChangedEventHandler PropertyChanged
        {
            add
            {
                PropertyChangedEventHandler h = m_PropertyChanged;
                PropertyChangedEventHandler n;
                // Combines the handler into a snapshot and publishes it only if the field still
                // holds that snapshot; otherwise CompareExchange returns the newer value and the
                // loop retries with it.
                do
                {
                    n = h;
                    PropertyChangedEventHandler n2 = (PropertyChangedEventHandler)Delegate.Combine(n, value);
                    h = System.Threading.Interlocked.CompareExchange(ref m_PropertyChanged, n2, n);
                } while (h != n);
            }
            remove
            {
                PropertyChangedEventHandler h2 = m_PropertyChanged;
                PropertyChangedEventHandler n3;
                // Same retry pattern as add, but removing the handler.
                do
                {
                    n3 = h2;
                    PropertyChangedEventHandler n4 = (PropertyChangedEventHandler)Delegate.Remove(n3, value);
                    h2 = System.Threading.Interlocked.CompareExchange(ref m_PropertyChanged, n4, n3);
                } while (h2 != n3);
            }
        }

        protected bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            // Uses object.Equals, so two nulls count as unchanged and no event is raised.
            if (Equals(field, value))
            {
                return false;
            }

            field = value;
            RaisePropertyChanged(propertyName);
            return true;
        }

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            // The field is read once, so a handler removed during this call may still be notified.
            m_PropertyChanged?.Invoke(this, e);
        }
    }
}
