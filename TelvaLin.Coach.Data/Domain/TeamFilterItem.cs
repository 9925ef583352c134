using System.ComponentModel;

namespace TelvaLin.Coach.Data.Domain
{
    /// <summary>
    /// Team with a filter state. FilterSelected and Selected both notify through the base class
    /// event, so a binding made through INotifyPropertyChanged sees either change.
    /// </summary>
    public class TeamFilterItem : Team, INotifyPropertyChanged
    {
        private bool filterSelected;

        public bool FilterSelected
        {
            get => filterSelected;
            set
            {
                filterSelected = value;
                OnPropertyChanged(nameof(FilterSelected));
            }
        }
    }
}
