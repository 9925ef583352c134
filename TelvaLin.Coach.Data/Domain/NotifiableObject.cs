/*
 * Base class that gives derived types a PropertyChanged event. Subclasses call OnPropertyChanged
 * from their setters, and the call does nothing when no handler is attached.
 */
using System.ComponentModel;

namespace TelvaLin.Coach.Data.Domain
{
    public class NotifiableObject : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
