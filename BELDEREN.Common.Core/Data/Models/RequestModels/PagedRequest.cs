using System.Collections.Generic;

namespace BELDEREN.Common.Core.Data.Models.RequestModels
{
    /// <summary>
    /// A request for one page of a sorted, filtered list.
    /// </summary>
    public class PagedRequest
    {
        public string SortField { get; set; }

        /// <summary>
        /// "Ascending" or "Descending" (SortOrderEnum names).
        /// </summary>
        public string SortOrder { get; set; }

        public int PageSize { get; set; }

        /// <summary>
        /// One based.
        /// </summary>
        public int Page { get; set; }

        public List<FilterModel> Filters { get; set; }
    }
}
