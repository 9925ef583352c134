using System.Collections.Generic;

namespace BELDEREN.Common.Core.Data.Models.ResponseModels.GeneralModels
{
    /// <summary>
    /// One page of a list and the number of pages.
    /// </summary>
    public class PagedModel<T>
    {
        public int TotalPages { get; set; }
        public List<T> Rows { get; set; }
    }
}
