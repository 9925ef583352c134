using BELDEREN.Common.Core.Interfaces;

namespace BELDEREN.Common.Core.Data.Domain
{
    /// <summary>
    /// An item of a filter list and whether the user selected it.
    /// </summary>
    public class FilterItem<T> : IFilterItem<T>
    {
        public T Item { get; set; }
        public bool IsSelected { get; set; }
    }
}
