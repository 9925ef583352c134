using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace BELDEREN.Common.Core.Data.Extensions
{
    /// <summary>
    /// An ObservableCollection that can replace, clear or extend its items with one notification.
    /// </summary>
    public class FastObservableCollection<T> : ObservableCollection<T>
    {
        #region Methods
        /// <summary>
        /// Replaces the items with a copy of items and raises one Reset notification.
        /// </summary>
        public void Reset(IEnumerable<T> items)
        {
            CheckReentrancy();
            // Copied before clearing: the source may be a lazy query over this collection.
            var newItems = items?.ToList() ?? new List<T>();
            Items.Clear();
            foreach (var item in newItems)
            {
                Items.Add(item);
            }
            RaiseReset();
        }

        /// <summary>
        /// Removes every item and raises one Reset notification.
        /// </summary>
        public void ClearAll()
        {
            CheckReentrancy();
            Items.Clear();
            RaiseReset();
        }

        /// <summary>
        /// Appends items and raises one Reset notification.
        /// </summary>
        public void AddRange(IEnumerable<T> items)
        {
            CheckReentrancy();
            var newItems = items?.ToList() ?? new List<T>();
            foreach (var item in newItems)
            {
                Items.Add(item);
            }
            RaiseReset();
        }

        private void RaiseReset()
        {
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
        #endregion
    }
}
