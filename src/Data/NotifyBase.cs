using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace DomainsServers.Data
{
    /// <summary>
    /// Base of every bindable object: setProperty stores a new value and tells the bindings.
    /// </summary>
    public class NotifyBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected void setProperty<T>(ref T field, T value, [CallerMemberName] string name = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;

            field = value;
            onPropertyChnaged(name);
        }

        public void onPropertyChnaged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
