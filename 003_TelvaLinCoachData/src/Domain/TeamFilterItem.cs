using System.ComponentModel;

namespace TelvaLin.Coach.Data.Domain
{
    /// <summary>
    /// Declares its own PropertyChanged, which hides the base class event. FilterSelected notifies
    /// through this event, while Selected still notifies through the base one.
    /// </summary>
    public class TeamFilterItem : Team, INotifyPropertyChanged
    {
        private bool filterSelected;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool FilterSelected
        {
            get => filterSelected;
            set
            {
                filterSelected = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(FilterSelected)));
            }
        }
    }
}
