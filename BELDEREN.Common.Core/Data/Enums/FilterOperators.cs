namespace BELDEREN.Common.Core.Data.Enums
{
    /// <summary>
    /// How a FilterModel compares a field with its value; sent as its number.
    /// </summary>
    public enum FilterOperators
    {
        GreaterThanOrEqual = 0,
        LessThan = 1,
        /// <summary>The field is one of the comma-separated values.</summary>
        In = 2,
        /// <summary>The field contains the value as text.</summary>
        Contains = 3
    }
}
