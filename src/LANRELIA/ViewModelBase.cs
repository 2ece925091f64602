/*
 * Supplies change notification for the view models. Setters call NotifyPropertyChanged with a
 * property name, which raises PropertyChanged when a handler is attached.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace ProjectExplorer.LANRELIA
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void NotifyPropertyChanged([CallerMemberName]string propertyName = null)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

    }

    static class PropertyExtensions
    {
        public static PropertyChangedEventArgs CreateChangeEventArgs<T>
            (this Expression<Func<T>> property)
        {
            // For () => Name the body is a member access, so the returned args carry "Name".
            var memberExpression = property.Body as MemberExpression;
            var member = memberExpression.Member;
            return new PropertyChangedEventArgs(member.Name);
        }
    }

}
