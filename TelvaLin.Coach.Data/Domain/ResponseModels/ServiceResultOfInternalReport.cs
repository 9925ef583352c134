/*
 * BaseResponse carrying one InternalReport as Result, the same shape as InternalReportResponse.
 */
using BELDEREN.Common.Core.Data.Models.BaseModels;

namespace TelvaLin.Coach.Data.Domain.ResponseModels
{
    public class ServiceResultOfInternalReport : BaseResponse
    {
        public InternalReport Result { get; set; }
    }
}
