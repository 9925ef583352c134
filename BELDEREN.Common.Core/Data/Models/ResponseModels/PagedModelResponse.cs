/*
 * A service response body whose Result holds one page of rows of T and the number of pages.
 */
using BELDEREN.Common.Core.Data.Models.BaseModels;
using BELDEREN.Common.Core.Data.Models.ResponseModels.GeneralModels;

namespace BELDEREN.Common.Core.Data.Models.ResponseModels
{
    public class PagedModelResponse<T> : BaseResponse
    {
        public PagedModel<T> Result { get; set; }
    }
}
