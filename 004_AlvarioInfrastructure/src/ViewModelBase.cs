/*
 * Base for view models that tell bindings a property changed, either by name or by a lambda such
 * as () => IsVisible, whose member name goes to the string overload.
 */
using System;
using Newtonsoft.Json;
using Alvario.Infrastructure.Interfaces;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace Alvario.Infrastructure
{
    public abstract class ViewModelBase : IViewModel, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected ViewModelBase()
        {
        }

        protected void RaisePropertyChanged(string propertyName)
        {
            // Copying the handler first keeps a subscriber removed after the null check from
            // causing a null call.
            PropertyChangedEventHandler h = this.PropertyChanged;
            if (h != null)
                h.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raises the change of the property the expression reads, e.g. () => IsVisible.
        /// </summary>
        protected void RaisePropertyChanged<T>(Expression<Func<T>> propertyExpression)
        {
            MemberExpression member = propertyExpression.Body as MemberExpression;
            // Bodies that are not a plain member read, such as () => Count + 1, raise nothing.
            if (member != null)
                RaisePropertyChanged(member.Member.Name);
        }
    }
}
