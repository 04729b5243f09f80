using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace FenteTia.Wpf.Extensions.Base
{
    /// <summary>
    /// Base of bindable objects: raises <see cref="PropertyChanged"/> for the properties it sets.
    /// </summary>
    public abstract class BindableBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Stores <paramref name="value"/> in <paramref name="field"/> and raises <see cref="PropertyChanged"/> when the
        /// value changes; returns whether it changed.
        /// </summary>
        protected virtual bool SetProperty<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>Lets go of what the object holds; nothing for a plain bindable object.</summary>
        public virtual void Dispose()
        {
        }

        /// <summary>Raises <see cref="PropertyChanged"/> for <paramref name="propertyName"/>.</summary>
        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
