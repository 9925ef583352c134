/*
 * BaseResponse carrying a single InternalReport as its Result property.
 */
using BELDEREN.Common.Core.Data.Models.BaseModels;

namespace TelvaLin.Coach.Data.Domain.ResponseModels
{
    public class InternalReportResponse : BaseResponse
    {
        public InternalReport Result { get; set; }
    }
}
