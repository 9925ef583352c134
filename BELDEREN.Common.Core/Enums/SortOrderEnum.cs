namespace BELDEREN.Common.Core.Enums
{
    /// <summary>
    /// Sort direction of a paged request; sent by name.
    /// </summary>
    public enum SortOrderEnum
    {
        Ascending = 0,
        Descending = 1
    }
}
