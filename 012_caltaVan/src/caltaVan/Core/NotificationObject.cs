using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace caltaVan.Core
{
    /// <summary>
    /// Base of the view models that raise PropertyChanged through SetField.
    /// </summary>
    public abstract class NotificationObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
            => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// Stores value and raises PropertyChanged when it differs from the field; false when it
        /// was equal.
        /// </summary>
        protected bool SetField<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;

            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
    }
}
