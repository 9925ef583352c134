using BELDEREN.Common.Core.Data.Enums;

namespace BELDEREN.Common.Core.Data.Models.RequestModels
{
    /// <summary>
    /// A condition on a field of a paged list, e.g. Date GreaterThanOrEqual "2024-03-01".
    /// </summary>
    public class FilterModel
    {
        public string Name { get; set; }
        public FilterOperators Operator { get; set; }
        public string Value { get; set; }
    }
}
