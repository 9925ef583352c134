namespace BELDEREN.Common.Core.Interfaces
{
    /// <summary>
    /// An item of a filter list and whether the user selected it.
    /// </summary>
    public interface IFilterItem<T>
    {
        T Item { get; set; }

        bool IsSelected { get; set; }
    }
}
