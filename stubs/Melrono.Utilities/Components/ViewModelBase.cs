// Stand-in for Melrono.Utilities, the maker's helper library, which cannot be had.
// Base of objects that report changes of their properties.
using System.ComponentModel;

namespace Melrono.Utilities.Components
{
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
