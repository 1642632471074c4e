using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace Common
{
    /// <summary>
    /// Base of view models: raises PropertyChanged for the named property (the caller's own name
    /// when none is given, or the property a lambda such as () => Name reads).
    /// </summary>
    public class ObservableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void RaisePropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void RaisePropertyChanged<TProperty>(Expression<Func<TProperty>> property)
        {
            if (!(property.Body is MemberExpression member))
                throw new ArgumentException("The expression must read a property, as in () => Name.", nameof(property));

            RaisePropertyChanged(member.Member.Name);
        }
    }
}
